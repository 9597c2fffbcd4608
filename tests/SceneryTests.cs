/*
 * Checks the scenery behaviours one at a time: the hometown's growth, the ending's two images, the
 * tower outline set by distance, and the petal group and single petals following their targets.
 * Tests drive them with messages, direct field or position changes, and timed runs.
 */
using UnityEngine;
using Xunit;

public class SceneryTests : SceneTest
{
    [Fact]
    public void HometownGrowsEvenlyOnResize()
    {
        // Scale stays equal on all three axes, about 9 at 4 s and 17 at 8.1 s.
        Send("Hometown", "resize");
        Run(4);
        Near(new Vector3(9, 9, 9), Find("Hometown").transform.localScale, 0.2f);
        Run(4.1f);
        Near(new Vector3(17, 17, 17), Find("Hometown").transform.localScale, 0.1f);
    }

    [Fact]
    public void EndingFadesInTheFirstImageThenCrossfadesToTheSecond()
    {
        Run(1.5f);
        // EndBegin turns on both forms and the light with both alphas at 0. By 2.4 s the first is
        // near 0.8, and by 4 s the crossfade has them at 0.67 and 0.33, which sum to 1.
        Send("Ending", "EndBegin");
        Material first = Find<Renderer>("EndForm1").material, second = Find<Renderer>("EndForm2").material;
        Assert.True(Find("EndForm1").active && Find("EndForm2").active && Find<Light>("Ending").enabled);
        Assert.Equal(("End1", "End2", 0f, 0f), (first.mainTexture.name, second.mainTexture.name, first.color.a, second.color.a));
        Run(2.4f);
        Near(0.8f, first.color.a, 0.02f);
        Assert.Equal(0, second.color.a);
        Run(1.6f);
        Near(0.67f, first.color.a, 0.02f);
        Near(0.33f, second.color.a, 0.02f);
    }

    [Fact]
    public void OutlineScalesWithDistanceToTheTarget()
    {
        Material tower = Find<Renderer>("Tower").material;
        Run(0.1f);
        // The outline follows 0.004·(d − 25)/75, held between 0 and 0.004. From (30, 0, 60) to the
        // origin d ≈ 67.08, giving about 0.00224. The same point is 20 from (30, 0, 40), under 25,
        // so 0. It is 140 from (30, 0, 200), beyond the span, so 0.004.
        Near(0.004f * (Vector3.Distance(new Vector3(30, 0, 60), new Vector3(0, 0, 0)) - 25) / 75, tower.GetFloat("_Outline"), 1e-5f);
        Bird.position = new Vector3(30, 0, 40);
        Run(0.1f);
        Assert.Equal(0, tower.GetFloat("_Outline"));
        Bird.position = new Vector3(30, 0, 200);
        Run(0.1f);
        Assert.Equal(0.004f, tower.GetFloat("_Outline"));
    }

    [Fact]
    public void PetalGroupClosesInAlongACosineThenSitsAndChasesAgain()
    {
        Transform group = Find("Petals").transform;
        // maxTime is cut to 1 so the approach is short. At the halfway point, 0.5 s, the group is
        // about 380·cos(π/4) + 0.1 ≈ 268.8 from the bird, and it sits on the bird by 1.1 s.
        group.gameObject.GetComponent<petalGroup>().maxTime = 1;
        Run(1);
        group.gameObject.SetActiveRecursively(true);
        Run(GameScene.FrameTime);
        Run(0.5f);
        Near(380 * Mathf.Cos(Mathf.PI / 4) + 0.1f, Vector3.Distance(group.position, Bird.position), 3);
        Run(0.6f);
        Assert.Equal(Bird.position, group.position);
        // A 0.1 move is matched at once, but after a 10-unit jump the group is 5 to 8 behind at
        // 0.5 s and caught up by 1.2 s.
        Bird.position = new Vector3(0.1f, 0, 0);
        Run(0.5f);
        Assert.Equal(Bird.position, group.position);

        Bird.position = new Vector3(0, 0, 10);
        Run(0.5f);
        Assert.InRange(Vector3.Distance(group.position, Bird.position), 5, 8);
        Run(0.7f);
        Assert.Equal(Bird.position, group.position);
    }

    [Fact]
    public void PetalsSwirlAtDistanceFacingTheirTargetAndStayWithoutOne()
    {
        Find("Petals").SetActiveRecursively(true);
        Transform petal = Find("Petal1").transform, group = Find("Petals").transform;
        Run(0.5f);
        // For 120 frames the petal stays 1.5 from the group and faces where the group was, seen
        // from the petal's place before the frame.
        for (int i = 0; i < 120; i++)
        {
            Vector3 from = petal.position, toward = group.position - from;
            toward.Normalize();
            Run(GameScene.FrameTime);
            Near(1.5f, Vector3.Distance(petal.position, group.position), 1e-3f);
            Near(toward, petal.TransformDirection(Vector3.forward), 1e-3f);
        }
        Assert.Equal("Petal", petal.renderer.material.mainTexture.name);

        // With no target the petal stays where it was.
        petal.gameObject.GetComponent<petalbehavior>().target = null;
        Vector3 left = petal.position;
        Run(0.5f);
        Assert.Equal(left, petal.position);
    }
}
