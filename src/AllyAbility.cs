/// <summary>
/// An animal that can join a leader: it takes the leader's side and follows it.
/// </summary>
public class AllyAbility : Ability
{
    public bool isAlly;

    public void SetAlly(Animal leader)
    {
        isAlly = true;
        animal.side = leader.side;
        GetAbility<PathFindAbility>().target = leader.transform;
    }
}
