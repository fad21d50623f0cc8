/*
 * Lets the player, while standing at a Home with a usable female ally, run a birth sequence that
 * spawns child bots, and stores child counts and grown-child positions in PlayerPrefs so they are
 * rebuilt on the next load. Start registers with the trigger collider, recreates saved children
 * and grown children, and grows them at once if any exist. CheckItem arms the ability by adding
 * the Home as an activator, and Act picks a random ally and runs MakeChildCoroutine. The childhood
 * phase of the current children then ends through Fed (after five feeds), AllGrowUp, StartGrowUp
 * or AllDie, each of which empties the childs list.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using LANRIDOR;

public class MakeChildAbility : ActiveAbility
{
    /// <summary>
    /// Start adds this ability to the collider's itemCheckers, which is how CheckItem and
    /// UncheckItem get called for touched objects.
    /// </summary>
    public PlayerTriggerCollider triggerCollider;
		/// <summary>
		/// Exclusive upper bound for Random.Range in MakeChildCoroutine; each birth makes that
		/// random value plus one children.
		/// </summary>
		public int childsPerBirth = 1;
		public GameObject effectCamera;
	
		/// <summary>
		/// Shown after a birth and hidden again by AllGrowUp, StartGrowUp and AllDie.
		/// </summary>
		public StatBar childsTimerBar;

    GetAllysAbility getAllysAbility;
    MoveAbility moveAbility;
    Transform home;
    /// <summary>
    /// Children still in their childhood phase; MakeChild adds to it and the grow-up and death
    /// methods clear it.
    /// </summary>
    List<ChildAbility> childs;
    /// <summary>
    /// Entry i matches the saved "grownChild_i" position string, and the list length is written as
    /// "grownChildsCount".
    /// </summary>
    List<GrownChild> grownChilds;
    /// <summary>
    /// Counts Fed calls; set back to 0 when it passes 4.
    /// </summary>
    int feedTimes;
		/// <summary>
		/// Mirrors the saved "childsCount" value and grows by the number of children each birth
		/// creates.
		/// </summary>
		public int childsCount;

    protected override void Start()
    {
        base.Start();
      
        // Scene index 0 skips all setup, so the lists stay null there.
        if (Application.loadedLevel == 0)
        {
            return;
        }     
        childs = new List<ChildAbility>();
				grownChilds = new List<GrownChild>();
        triggerCollider.itemCheckers.Add(this);
        getAllysAbility = GetAbility<GetAllysAbility>();
        moveAbility = GetAbility<MoveAbility>();

				childsCount = PlayerPrefs.GetInt ("childsCount");
				// Each saved child is spawned at the player's position and scattered by
				// RandomizeXZ(1) so they do not stack on one point.
				for(int i = 0; i < childsCount; i++)
				{
					ChildAbility childAbility = MakeChild(null);
					childAbility.animal.transform.position = childAbility.animal.transform.position.RandomizeXZ(1);
				}
				
				// ForceStart runs on every restored child before LoadGrownsChilds and StartGrowUp
				// act on them.
				foreach(ChildAbility child in childs)
				{
					child.ForceStart();
				}

				// LoadGrownsChilds also goes through MakeChild, so grown children land in childs
				// too; childs.Count is therefore above 0 even when only grown children were saved.
				LoadGrownsChilds ();

				if (childs.Count > 0) {
					StartGrowUp ();
				}

    }

		public override void Act()
		{
				base.Act();
				// activators[0] is the Home added by CheckItem; its transform is kept so MakeChild
				// can give it to each new child.
				home = (activators[0] as GameObject).transform;
				AllyAbility female = getAllysAbility.allies.RandomItem();
				// When no female is picked or there is no Home, clearing the activators disarms
				// the ability instead of starting the sequence.
				if (female == null || home == null)
				{
						ClearActivators();
						return;
				}
				female.animal.transform.position = home.position;
				// Keeps the ability activated while the coroutine runs; the coroutine removes
				// every activator at its end.
				AddActivator(this);
				StartCoroutine(MakeChildCoroutine(female));
		}


    /// <summary>
    /// A Home qualifies only if some ally has an AllyAbility, is active and has no ChildAbility, so
    /// children never count as females. Mission progress is reported on every qualifying contact,
    /// and the method returns false either way.
    /// </summary>
    public override bool CheckItem(GameObject item)
    {
        if (item.CompareTag("Home") && getAllysAbility.allies.Count > 0)
        {
            bool foundFemale = false;
            foreach (AllyAbility ally in getAllysAbility.allies)
            {
                AllyAbility allyAbility = ally.GetAbility<AllyAbility>();
                ChildAbility childAbility = ally.GetAbility<ChildAbility>();
                if (allyAbility == null || 
                    !allyAbility.gameObject.activeSelf ||
                    childAbility != null)
                {
                    continue;
                }
                foundFemale = true;
                break;
            }

            if (foundFemale)
            {
                Mission.Progress(TaskType.MoveFemaleToHome, 1);
                AddActivator(item);
            }
        }

        return false;
    }

		/// <summary>
		/// Zeroing the three counts makes the next Start restore no allies, children or grown
		/// children; old "grownChild_i" strings stay but are read only up to the count.
		/// </summary>
		public void Restart()
		{
				PlayerPrefs.SetInt("alliesCount", 0);	
				PlayerPrefs.SetInt("childsCount", 0);	
				PlayerPrefs.SetInt("grownChildsCount", 0);	

		}

    /// <summary>
    /// Leaving the Home disarms the ability by dropping that Home as an activator.
    /// </summary>
    public override void UncheckItem(GameObject item)
    {
        base.UncheckItem(item);
        if (item.CompareTag("Home"))
        {
            RemoveActivator(item);
        }
    }

    public override void Resurrect()
    {
        UIController.Instance.ResetProgressBar(buttonSprite, 1);
    }

    /// <summary>
    /// Freezes the player and the female and shows the effect camera and particles. It waits two
    /// game seconds, fades to black for four seconds, then spawns the children, pays 100 money,
    /// removes the female from the allies and releases all activators.
    /// </summary>
    IEnumerator MakeChildCoroutine(AllyAbility female)
    {
        animal.transform.LookAt(female.transform.position.XZ(animal.transform.position));
        moveAbility.AddDeactivator(this);
        button.gameObject.SetActive(false);
        female.GetAbility<PathFindAbility>().target = animal.transform;
        female.AddDeactivator(this);
				effectCamera.SetActive (true);
				Instantiate (GamePrefabs.Instance.makeChildParticles, female.animal.transform.position, Quaternion.identity);
				// This loop waits on Time.time, so it follows game time and slows with the time
				// scale.
				float startTime = Time.time + 2;
				while(startTime > Time.time)
				{
						yield return 0;
				}

        UIController.Instance.FadeTo(Color.black, 1);
        yield return new WaitForSeconds(4);
        UIController.Instance.FadeTo(new Color(0, 0, 0, 0), 1);
        // Example: childsPerBirth 3 gives Range(1, 3) of 1 or 2, and the loop runs that value plus
        // one times, making 2 or 3 children.
        int childsCount = UnityEngine.Random.Range(1, childsPerBirth);
        for (int i = 0; i < childsCount + 1; i++)
        {
            MakeChild(female);
        }
        this.childsCount += childsCount + 1;
        PlayerPrefs.SetInt("childsCount", this.childsCount);
				// The female leaves the ally list and the saved ally count drops by one, so she is
				// not restored on the next load.
				if (female != null) { 
						getAllysAbility.allies.Remove (female);
						getAllysAbility.alliesCount--;
						PlayerPrefs.SetInt ("alliesCount", getAllysAbility.alliesCount);
				}
        GameManager.Instance.AddMoney(100);
        moveAbility.RemoveDeactivator(this);
        // Removing the first entry until the list is empty drops both the Home and this ability as
        // activators.
        while (activators.Count > 0)
        {
            RemoveActivator(activators[0]);
        }					
		effectCamera.SetActive (false);

			childsTimerBar.gameObject.SetActive(true);
			Mission.Progress (TaskType.MakeAChild, 1);


    }

	/// <summary>
	/// For i from 0 up to the saved count, it reads the "grownChild_i" position string, spawns a
	/// child there, records it as a GrownChild and grows it up.
	/// </summary>
	public void LoadGrownsChilds()
	{
		int countGrownChilds =  PlayerPrefs.GetInt ("grownChildsCount");
		for(int i = 0; i < countGrownChilds; i++)
		{
			string childPos = PlayerPrefs.GetString ("grownChild_" + i.ToString());
			Vector3 pos = VectorExtensions.Vector3FromString (childPos);
				
			ChildAbility newChildAbility =  MakeChild(null);
			newChildAbility.ForceStart();
				
			newChildAbility.animal.transform.position = pos;
			GrownChild gc = new GrownChild(newChildAbility, pos);
			grownChilds.Add(gc);
			newChildAbility.GrowUp ();
		}
	}

	/// <summary>
	/// The saved count goes up by one from its stored value, not from the list, and every position
	/// key is rewritten from the list. Example: with two entries already, adding a third writes
	/// keys 0, 1 and 2.
	/// </summary>
	public void AddGrownChild(ChildAbility grownChild)
	{
		int currentGrownChildsCount = PlayerPrefs.GetInt ("grownChildsCount");
		GrownChild gc = new GrownChild(grownChild, grownChild.animal.transform.position);
		grownChilds.Add (gc);

		PlayerPrefs.SetInt ("grownChildsCount", currentGrownChildsCount + 1);

		for (int i = 0; i < grownChilds.Count; i++) {
			PlayerPrefs.SetString("grownChild_" + i, grownChilds[i].position.ToString());
		}
	}

	/// <summary>
	/// Only the first matching entry is removed. The count is then set to the list length and keys
	/// 0 to n-1 are rewritten, so a leftover last key lies beyond the count and is not loaded.
	/// </summary>
	public void RemoveGrownChild(ChildAbility grownChild)
	{
		for( int i = 0; i < grownChilds.Count; i++)
		{
			if(grownChilds[i].child == grownChild)
			{
				grownChilds.RemoveAt(i);
				break;
			}
		}
		PlayerPrefs.SetInt ("grownChildsCount", grownChilds.Count);
		
		for (int i = 0; i < grownChilds.Count; i++) {
			PlayerPrefs.SetString("grownChild_" + i, grownChilds[i].position.ToString());
		}
	}


    /// <summary>
    /// Spawns a childBot 0.1 above the player and registers it in childs with the current home and
    /// this parent. A female is passed only for a real birth; restored children get no
    /// parentFemale. Each child is also added as a deactivator of this ability.
    /// </summary>
    ChildAbility MakeChild(AllyAbility female)
    {
        GameObject childObj = Instantiate(GamePrefabs.Instance.childBot, animal.transform.position + 0.1f * Vector3.up, Quaternion.identity);
        Animal childAnimal = childObj.GetComponent<Animal>();
        ChildAbility childAbility = childAnimal.GetAbility<ChildAbility>();
        childs.Add(childAbility);
        childAbility.home = home;
        if (female != null)
        {
            childAbility.parentFemale = female.animal;
        }
        childAbility.parent = this;
        AddDeactivator(childAbility);
        return childAbility;
    }

    /// <summary>
    /// Each feed resets every child's childsBirthTime to now. Calls 1 to 4 only do that; call 5
    /// takes feedTimes to 5, resets it and grows everyone up.
    /// </summary>
    public void Fed()
    {
        feedTimes++;
        foreach (ChildAbility child in childs)
        {
            child.childsBirthTime = Time.time;
        }
	     
        if (feedTimes > 4) {
						feedTimes = 0;
						AllGrowUp ();
				}
    }

	/// <summary>
	/// Each child is grown and its current position saved through AddGrownChild. Mission progress
	/// counts once per call, not once per child.
	/// </summary>
	public void AllGrowUp()
	{
		foreach (ChildAbility child in childs)
				{
					child.GrowUp();
					AddGrownChild(child);
				}
				childs.Clear();

		Mission.Progress(TaskType.GrowAChild, 1);
		childsTimerBar.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Used on load: every restored child is grown and its AllyAbility force-started. Only those
	/// not listed in grownChilds, the saved young children, are made allies of the player and added
	/// to the ally list.
	/// </summary>
	public void StartGrowUp()
	{
			foreach (ChildAbility child in childs) {
				child.GrowUp ();

				AllyAbility allyAbility = child.GetAbility<AllyAbility> ();
				if (allyAbility != null) {
 						allyAbility.ForceStart();

						if(!grownChilds.Exists(o => o.child == child))
						{
							allyAbility.SetAlly (animal);
							getAllysAbility.allies.Add (allyAbility);
						}
				}
			}
			childs.Clear ();
			childsTimerBar.gameObject.SetActive(false);
	}
	/// <summary>
	/// The female is taken from the first child's parentFemale; she is removed from the allies and
	/// destroyed. Then each child gets lethal damage and its map mark and object are destroyed, a
	/// message is shown and missions are reset.
	/// </summary>
	public void AllDie()
	{
		getAllysAbility.allies.Remove(childs[0].parentFemale.GetAbility<AllyAbility>());
		Destroy (childs[0].parentFemale.gameObject);
				foreach (ChildAbility child in childs)
				{
						child.animal.GetAbility<Health>().ApplyDamage(100000, true);
						Destroy(child.animal.mapMark);
						Destroy(child.gameObject);
				}
				childs.Clear();
				
				GameManager.Instance.ShowInfo("All your childs starved to death.");
				MissionManager.Instance.Reset();
				childsTimerBar.gameObject.SetActive(false);
		}

	/// <summary>
	/// Pairs a child with the position captured when it was recorded; the stored position is not
	/// updated afterwards.
	/// </summary>
	public class GrownChild
	{
		public ChildAbility child;
		public Vector3 position;

		public GrownChild(ChildAbility _child, Vector3 _position)
		{
			child = _child;
			position = _position;
		}
	}

}
