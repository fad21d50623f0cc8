/*
 * Drives the player with joystick axis commands and sprint messages, then checks position,
 * rotation, animator floats, MoveAbility.speedMultiplyer, Endurance and the Sprint button. From
 * the asserted numbers, walking covers 2 per second, sprinting multiplies speed by 1.5 and spends
 * 5 Endurance per second, and Endurance comes back faster the slower the player moves.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MoveTests : Session
{
    [Fact]
    public void JoystickMovesAndTurnsTheUprightPlayer()
    {
        Start();
        // Moving forward at 2 per second reaches z = 4 in two seconds. Backing up for one second
        // takes off 0.6, down to 3.4.
        Do("wait 0.5", "axis 0 1", "wait 2");
        var player = Player.Instance.transform;
        Assert.Equal(4, player.position.z, 2);
        Assert.True(Player.Instance.animator.GetFloat("moveForward") > 0.9f);

        Do("axis 0 -1", "wait 1");
        Assert.Equal(3.4, player.position.z, 2);

        // A full right axis held for one second turns the player to face +x while staying upright.
        Do("axis 1 0", "wait 1");
        var forward = player.rotation * Vector3.forward;
        Assert.Equal(1, forward.x, 3);
        Assert.Equal(1, (player.rotation * Vector3.up).y, 3);
        Assert.Equal(1, Player.Instance.animator.GetFloat("rotate"));
        // The mark follows in the animal's Update, a frame after the move.
        Do("axis 0 0", "wait 0.1");
        var mark = Player.Instance.mapMark.transform;
        Assert.Equal(player.position.z, mark.position.z);
        Assert.Equal(player.rotation, mark.rotation);
    }

    [Fact]
    public void SprintSpeedsUpAndSpendsEnduranceUntilDisabled()
    {
        Start();
        var move = Ability<MoveAbility>();
        Do("wait 0.5", "axis 0 1", "send Player/SprintAbility Enable");
        Assert.Equal(1.5f, move.speedMultiplyer);

        // At 1.5 times the speed, two seconds cover 6, and Endurance falls from 100 to 90.
        Do("wait 2");
        Assert.Equal(6, Player.Instance.transform.position.z, 2);
        Assert.Equal(90, Ability<Endurance>().Value, 2);

        Do("send Player/SprintAbility Disable");
        Assert.Equal(1, move.speedMultiplyer);
    }

    [Fact]
    public void SprintStopsAtZeroEnduranceAndTheSpeedComesBackAfterItRises()
    {
        Start();
        var move = Ability<MoveAbility>();
        var button = Find<Button>("HUD/Sprint");
        // Endurance runs out after 20 s, the Sprint button turns off and speed drops to half.
        // After the player stops, the button comes back within one second and full speed returns
        // after two more.
        Do("wait 0.5", "axis 0 1", "send Player/SprintAbility Enable", "wait 21");
        Assert.Equal(0, Ability<Endurance>().Value);
        Assert.False(button.interactable);
        Assert.Equal(0.5f, move.speedMultiplyer, 4);
        Do("click Sprint");
        Assert.Contains("Sprint is not interactable", Output);

        Do("axis 0 0", "wait 1");
        Assert.True(button.interactable);
        Assert.Equal(0.5f, move.speedMultiplyer, 4);
        Do("wait 2");
        Assert.Equal(1, move.speedMultiplyer, 4);
    }

    [Fact]
    public void EnduranceRegainsLessTheFasterThePlayerMoves()
    {
        Start();
        var endurance = Ability<Endurance>();
        Do("wait 0.5", "axis 0 1", "send Player/SprintAbility Enable", "wait 4", "send Player/SprintAbility Disable");
        // How fast Endurance comes back depends on the axis: none at full forward, 5 per second at
        // half and 10 per second at rest.
        Assert.Equal(80, endurance.Value, 2);

        Do("wait 1");
        Assert.Equal(80, endurance.Value, 2);
        Do("axis 0 0.5", "wait 1");
        Assert.Equal(85, endurance.Value, 2);
        Do("axis 0 0", "wait 1");
        Assert.Equal(95, endurance.Value, 2);
    }
}
