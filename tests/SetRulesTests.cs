using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

// The rules the run rests on: which set comes next, where it is placed, and what passing a set does.
public class SetRulesTests
{
    // A set's layout as NextSet leaves it: its children's names, places (a moving block may have taken
    // one step) and motions.
    static string Layout(GameObject set, bool template)
    {
        return string.Join(" ", Enumerable.Range(0, set.transform.childCount).Select(i => set.transform.GetChild(i))
            .Where(c => (template || c.gameObject.activeSelf) && c.name != "NumberOfSet").OrderBy(c => c.name)
            .Select(c => c.name + "@" + System.Math.Round(c.localPosition.x) + "," + System.Math.Round(c.localPosition.z) + string.Concat(c.gameObject.GetComponents<BlockAnimationScript>().Select(a => a.enabled ? "1" : "0"))));
    }

    // Runs with the unit out of the way and returns the templates of the sets recycled, in order,
    // checking each against the set ahead of it.
    static List<string> Recycled(MainControllerScript game, float seconds)
    {
        Player.Tap("PlayButton");
        Dictionary<string, string> templates = game.singleSets.SelectMany(g => g.GetComponent<SetsParams>().setsArray).ToDictionary(t => Layout(t, true), t => t.name);
        List<string> order = new List<string>();
        GameObject previous = null;
        for (float t = 0; t < seconds; t += Engine.FrameTime)
        {
            Engine.Step();
            if (TestGame.Unit != null) TestGame.Unit.GetComponent<BoxCollider>().enabled = false;
            GameObject set = TestGame.SetNumbered(order.Count + 1);
            if (set == null) continue;
            order.Add(templates[Layout(set, false)]);
            float depth = set.GetComponent<SetParams>().setDepth;
            Assert.Equal(new Vector3(3, 1, depth), set.GetComponent<BoxCollider>().size);
            Assert.Equal(depth / 2 - 0.5f, set.GetComponent<BoxCollider>().center.z);
            if (previous != null)
                Assert.Equal(previous.transform.position.z + previous.GetComponent<SetParams>().setDepth + game.distanceBetweenSets, set.transform.position.z, 0.2);
            previous = set;
        }
        return order;
    }

    [Fact]
    public void SetsComeRoundGroupByGroupWithTheTutorialOnlyWhileItsFlagIsSet()
    {
        MainControllerScript game = TestGame.Launch();
        List<string> withTutorial = Recycled(game, 16);

        Assert.Equal(new[] { "ST1", "ST2", "ST3" }, withTutorial.Take(3));
        Assert.All(withTutorial.Skip(3).Take(4), s => Assert.StartsWith("SR", s));
        Assert.Equal(new[] { "SO1", "SO2", "ST1" }, withTutorial.Skip(7).Take(3));

        TestGame.Save("needSingleTutorial", false);
        game = TestGame.Launch(fresh: false);
        List<string> withoutTutorial = Recycled(game, 16);

        Assert.All(withoutTutorial.Take(4), s => Assert.StartsWith("SR", s));
        Assert.Equal(new[] { "SO1", "SO2" }, withoutTutorial.Skip(4).Take(2));
        Assert.StartsWith("SR", withoutTutorial[6]);
        for (int i = 1; i < withoutTutorial.Count; i++)
            Assert.False(withoutTutorial[i].StartsWith("SR") && withoutTutorial[i] == withoutTutorial[i - 1]);

        // A random group of one set plays that set its CycleCount times.
        game = TestGame.Launch(fresh: false);
        SetsParams random = game.singleSets[1].GetComponent<SetsParams>();
        random.setsArray = new[] { random.setsArray[0] };
        Assert.Equal(new[] { "SR1", "SR1", "SR1", "SR1", "SO1" }, Recycled(game, 12).Take(5));
    }

    [Fact]
    public void PassingTheLastTutorialSetClearsItsFlagAndChangesTheColours()
    {
        MainControllerScript game = TestGame.Launch();
        TestGame.Play();
        Material back = (Material)typeof(GameColorSwapper).GetField("mainBackMat", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(GameColorSwapper.Instance);

        // The second tutorial set has a block in the middle lane, the third one on the left.
        Assert.True(TestGame.RunUntil(() => TestGame.SetNumbered(1)?.transform.position.z < -2.5f, 10));
        Player.Key(KeyCode.RightArrow);
        Assert.True(TestGame.RunUntil(() => !game.NeedSingleTutorial, 10));
        Assert.False(game.isGameOver);
        TestGame.Unit.GetComponent<BoxCollider>().enabled = false;
        Engine.Run(5.5f);

        Assert.False((bool)TestGame.Saved("needSingleTutorial"));
        Assert.True((bool)TestGame.Saved("needDoubleTutorial"));
        Assert.Equal(0.2f, back.GetColor("_Color").r, 2);
    }
}
