/*
 * Loading a level with saved avatar 1 spawns "Lars(Clone)", and the hero FSM, camera track, input
 * and pathfinder all point at that one instance, while the HUD shows the ruby and idol counts from
 * PlayerPrefs.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : GameTest
{
    [Fact]
    public void SavedAvatarSpawnsAndEveryoneFollowsIt()
    {
        Persistance.SetAvatar(1);
        PlayerPrefs.SetInt("items.ruby", 12);
        PlayerPrefs.SetInt("items.idol", 3);
        Load("Level-1");
        var hero = Hero;
        Assert.Equal("Lars(Clone)", hero.name);
        Assert.Same(hero.transform.Find("Shadow").gameObject, Fsm.shadow);
        Assert.Same(hero.transform.Find("HiddenView").gameObject, Fsm.hiddenView);
        Assert.Same(hero, Object.FindObjectOfType<CameraTrack>().target);
        Assert.Same(hero, Object.FindObjectOfType<InputController>().player);
        Assert.Same(hero, Object.FindObjectOfType<PathfinderController>().player);
        Assert.Equal("12", Text("GameplayUI/Rubies"));
        Assert.Equal("3", Text("GameplayUI/Idols"));
        // The hero starts idle at the origin with a level score of 30, and only one MainPlayerFSM
        // exists.
        Assert.Equal(30, GameController.sharedInstance().levelScore);
        Assert.Equal("Idle", Fsm.state);
        Assert.Equal(new Vector3(0, 0, 0), hero.transform.position);
        Assert.Single(Object.FindObjectsOfType<MainPlayerFSM>());
        NoErrors();
    }
}
