/*
 * These are the tasks a Mission can require, and Mission.Progress compares against them.
 */
namespace LANRIDOR
{
    public enum TaskType
    {
        MoveFemaleToHome,
        MakeAChild,
        GrowAChild,
        Grow
    }
}
