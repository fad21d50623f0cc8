/*
 * Plays the ally and child flow: a touched Female becomes an ally, and an ally at Home makes two
 * children after about six seconds. Meals then grow the children, and leaving them unfed starves
 * them. Birth and Feed are shared command sequences. The tests check GetAllysAbility,
 * MakeChildAbility, mission progress and the PlayerPrefs counts that carry allies, children and
 * grown children into the next Start.
 */
using LANRIDOR;
using UnityEngine;
using Xunit;

public class FamilyTests : Session
{
    /// <summary>
    /// Recruits the Female, takes it Home and waits out the 6.1 s the birth needs.
    /// </summary>
    void Birth()
    {
        Do("wait 0.5", "touch Female", "wait 0.1", "click GetAllys", "touch Home", "wait 0.1", "click MakeChild", "wait 6.1");
    }

    /// <summary>
    /// Touches and eats Meat1 up to Meat&lt;meals&gt; in order, so each call starts again at Meat1.
    /// </summary>
    void Feed(int meals)
    {
        for (int i = 1; i <= meals; i++)
            Do("touch Meat" + i, "click Eat", "wait 0.1");
    }

    [Fact]
    public void TouchedFemaleBecomesAnAllyThatFollows()
    {
        Start();
        Do("wait 0.5", "touch Female", "wait 0.1");
        Assert.True(Shown("HUD/GetAllys"));

        // After two seconds the ally has followed the player to below x = 2.
        Do("click GetAllys", "wait 2");
        var female = GameObject.Find("Female").GetComponent<Animal>();
        Assert.Equal(Animal.Side.Ally, female.side);
        Assert.Single(Ability<GetAllysAbility>().allies);
        Assert.Equal(1, PlayerPrefs.GetInt("alliesCount"));
        Assert.True(female.transform.position.x < 2);
    }

    [Fact]
    public void AllyAtHomeMakesTwoChildren()
    {
        Start();
        Do("wait 0.5", "touch Female", "wait 0.1", "click GetAllys", "touch Home", "wait 0.1");
        Assert.True(Shown("HUD/MakeChild"));
        Assert.Equal(1, MissionManager.Instance.Current.progress);
        // A new stage starts the next mission, MakeAChild.
        Do("send RiseShop BuyRise", "click MakeChild");
        Assert.Equal(new Vector3(10, 0, 0), GameObject.Find("Female").transform.position);
        Assert.False(Ability<MoveAbility>().gameObject.activeSelf);
        Assert.True(Shown("HUD/EffectCamera"));
        Assert.NotNull(GameObject.Find("Particles(Clone)"));

        // The birth spawns ChildBot clones, sets the child count to 2, empties the ally list and
        // its saved count, and shows the ChildsTimer. MakeChildAbility stays switched off until
        // the children grow.
        Do("wait 6.1");
        var child = GameObject.Find("ChildBot(Clone)");
        Assert.Equal(0.1f, child.transform.position.y, 3);
        Assert.Equal(2, Ability<MakeChildAbility>().childsCount);
        Assert.Equal(2, PlayerPrefs.GetInt("childsCount"));
        Assert.Empty(Ability<GetAllysAbility>().allies);
        Assert.Equal(0, PlayerPrefs.GetInt("alliesCount"));
        Assert.Equal(450, GameManager.Instance.money);
        Assert.Equal(1, MissionManager.Instance.Current.progress);
        Assert.True(Shown("HUD/ChildsTimer"));
        Assert.True(Ability<MoveAbility>().gameObject.activeSelf);
        Assert.False(Ability<MakeChildAbility>().gameObject.activeSelf);
    }

    [Fact]
    public void FifthMealGrowsTheChildren()
    {
        Prefs("int mission 2");
        Start();
        Birth();
        Do("wait 10");
        // Four meals ten seconds after the birth leave the timer shown and almost full. The next
        // Feed(5) grows both children to full scale and saves them as grownChild_ entries in the
        // vector's text form.
        Feed(4);
        Assert.True(Shown("HUD/ChildsTimer"));
        Assert.InRange(Find<StatBar>("HUD/ChildsTimer").Fill, 0.99f, 1);

        Feed(5);
        Assert.False(Shown("HUD/ChildsTimer"));
        Assert.Equal(Vector3.one, GameObject.Find("ChildBot(Clone)").transform.localScale);
        Assert.Equal(2, PlayerPrefs.GetInt("grownChildsCount"));
        Assert.Equal("(0.0, 0.1, 0.0)", PlayerPrefs.GetString("grownChild_1"));
        Assert.Equal(0, PlayerPrefs.GetInt("childsCount"));
        Assert.Equal(1, MissionManager.Instance.Current.progress);
        Assert.True(Ability<MakeChildAbility>().gameObject.activeSelf);
    }

    [Fact]
    public void UnfedChildrenStarve()
    {
        Start();
        Birth();
        // Sixty-one seconds without food starve the children, reset mission progress to 0 and
        // clear childsCount.
        Do("wait 61");
        Assert.Equal("All your childs starved to death.", Find<UnityEngine.UI.Text>("HUD/Info").text);
        Assert.Equal(0, MissionManager.Instance.Current.progress);
        Assert.False(Shown("HUD/ChildsTimer"));
        Assert.Equal(0, PlayerPrefs.GetInt("childsCount"));
    }

    [Fact]
    public void SavedChildrenComeBackOnTheNextRun()
    {
        Start();
        Birth();
        Do("axis 0 1", "wait 0.5", "axis 0 0");
        Feed(5);
        // The grown child returns at its saved (0, 0.1, 0) at full scale, but not as an ally.
        // Children born and left unfed before the next Start come back as two allies.
        Start();
        Do("wait 0.5");
        var grown = GameObject.Find("ChildBot(Clone)");
        Assert.Equal(new Vector3(0, 0.1f, 0), grown.transform.position);
        Assert.Equal(Vector3.one, grown.transform.localScale);
        Assert.Empty(Ability<GetAllysAbility>().allies);

        Birth();
        Start();
        Do("wait 0.5");
        Assert.Equal(2, Ability<GetAllysAbility>().allies.Count);
        Assert.All(Ability<GetAllysAbility>().allies, a => Assert.True(a.isAlly));
        Assert.Equal(2, PlayerPrefs.GetInt("grownChildsCount"));
    }

    [Fact]
    public void NewGameZeroesTheCountsAndADeadAllyLowersThem()
    {
        Start();
        Do("wait 0.5", "touch Female", "wait 0.1", "click GetAllys");
        Assert.Equal(1, PlayerPrefs.GetInt("alliesCount"));
        // Killing the ally directly removes it from the list and lowers alliesCount. Restart then
        // zeroes grownChildsCount.
        GameObject.Find("Female").GetComponent<Animal>().GetAbility<Health>().ApplyDamage(100, true);
        Assert.Equal(0, PlayerPrefs.GetInt("alliesCount"));
        Assert.Empty(Ability<GetAllysAbility>().allies);

        PlayerPrefs.SetInt("grownChildsCount", 3);
        Do("send Player/MakeChildAbility Restart");
        Assert.Equal(0, PlayerPrefs.GetInt("grownChildsCount"));
    }
}
