/*
 * Walks the scene 1 intro through the IntroMaster messages in order: the spawner warning, the
 * passage, the turret marker, then loading the level. Each step sends a message, waits some game
 * time and checks the Message text and the object it animates.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class IntroTests
{
    [Fact]
    public void CameraPathEventsWarnShowThePassageAndTheTurretThenGoToTheLevel()
    {
        Game.Start(1);
        // Radars are gathered before the signal so later checks can see them destroyed.
        var radars = Engine.Objects.Where(g => g.GetComponent<WarningRadar>() != null).ToArray();
        Game.Run("send IntroMaster SignalSpawners 2", "wait 0.5");
        Assert.Equal("enemies incoming this way", Game.Text("Message"));
        Assert.True(radars[0].transform.localScale.x > 2);
        Game.Run("wait 1.6");
        // Every radar is gone 2.1 s after the signal.
        Assert.All(radars, radar => Assert.True(radar == null));
        Game.Run("wait 3");
        // The message is cleared by 5.1 s after the signal.
        Assert.Equal("", Game.Text("Message"));

        var passage = Game.Object("Passage").GetComponent<MeshRenderer>();
        Game.Run("send IntroMaster ShowPassage", "wait 0.5");
        Assert.True(passage.enabled);
        Assert.Equal("Defend the red passage", Game.Text("Message"));
        var color = passage.material.GetColor("_EmisColor");
        Game.Run("wait 0.2");
        // The passage's emissive colour changes within 0.2 s, so the test expects it to be
        // animated.
        Assert.NotEqual(color, passage.material.GetColor("_EmisColor"));

        var marker = Game.Object("TurretMarker");
        Game.Run("send IntroMaster ShowTurret", "wait 1.1");
        Assert.True(marker.GetComponent<MeshRenderer>().enabled);
        Assert.Equal("You're here", Game.Text("Message"));
        // The marker grows to a scale of at least 3 and then, a second later, settles between 1
        // and 2.5.
        Assert.True(marker.transform.localScale.x >= 3);
        Game.Run("wait 1");
        Assert.InRange(marker.transform.localScale.x, 1, 2.5f);

        Game.Run("send IntroMaster GoToLevel 1", "wait 0.02");
        // GoToLevel 1 loads build index 2.
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
    }
}
