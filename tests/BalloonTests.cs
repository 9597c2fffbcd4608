/*
 * Checks the balloon sequence from start to end, with frames run through the shared SceneTest
 * helpers. It covers entering the first balloon, the timed flashback, the lights, fog and petals,
 * and the handover to the second balloon. It also covers the camera framing, the flashback images,
 * the floating images and the buildings' animations. Each test starts from a freshly built scene
 * and checks state at set times after a known start, so the Run durations are the timings expected
 * of the scene.
 */
using UnityEngine;
using Xunit;

public class BalloonTests : SceneTest
{
    [Fact]
    public void BalloonPlaysItsSequenceThenHandsTheBirdToTheNextOne()
    {
        FlyIntoFirstBalloon();
        // density and start are taken once the bird is inside: the fog must end back at this
        // density, and the flashback time is measured from start.
        float density = RenderSettings.fogDensity, start = Time.time;
        Vector3 held = Bird.position;
        // Holding Fly for a second leaves the bird where it is, so the balloon holds it.
        Hold(1);
        Assert.Equal(held, Bird.position);
        Assert.False(Find<Light>("Glow").enabled);

        // The flashback is expected about 10.5 s after entry, within 0.05 s, and RunUntil fails if
        // it takes 11.
        RunUntil(() => Find("Flashback").active, 11);
        Near(10.5f, Time.time - start, 0.05f);
        Assert.True(Find<ParticleEmitter>("Balloon1Sparkle").emit);
        Assert.True(Find<Light>("Glow").enabled && Find<Light>("ColourLight").enabled);
        Assert.False(Find<Light>("Balloon1Spot").enabled);
        Assert.False(Find("Block4").active);
        float height = Find("Balloon1").transform.position.y;

        // Runs of 7.9 s and then 0.2 s bracket the moment the petals appear, about 8 s into the
        // flashback; by then the balloon has risen, the fog is under half and the glow is dim.
        Run(7.9f);
        Assert.True(Find("Balloon1").transform.position.y > height);
        Assert.True(RenderSettings.fogDensity < 0.5f * density);
        Assert.True(Find<Light>("Glow").intensity < 0.5f && Find<Light>("ColourLight").intensity > 7);
        Assert.False(Find("Petals").active);
        Run(0.2f);
        Assert.True(Find("Petals").active);
        Assert.False(Find<ParticleEmitter>("Balloon1Sparkle").emit || Find<Light>("Glow").enabled);

        // When Balloon1 goes inactive, the fog is back, the flashback is off, and Balloon2 with
        // its spot takes over.
        RunUntil(() => !Find("Balloon1").active, 10);
        Assert.Equal(density, RenderSettings.fogDensity);
        Assert.False(Find("Flashback").active);
        Assert.True(Find("Balloon2").active && Find<Light>("Balloon2Spot").enabled);
        Run(0.1f);
        // A frame later Balloon1 has no collider, and holding Fly then carries the bird over 50
        // units past where it was held.
        Assert.Null(Find("Balloon1").collider);
        Hold(1);
        Assert.True(Bird.position.z > held.z + 50);
        Assert.True(Find<ParticleEmitter>("Spark").worldVelocity.x > 0.3f);
    }

    [Fact]
    public void CameraFollowsTheBirdAndFramesTheBalloonScene()
    {
        Transform camera = Find("Camera").transform;
        Run(2);
        // Before the flight the camera sits at (0, 50, -10); in flight it is 12 units behind the
        // bird along its forward, with the bird's rotation.
        Near(new Vector3(0, 50, -10), camera.position);
        StartFlight();
        Hold(1, false, 1);
        Near(Bird.position - Bird.TransformDirection(Vector3.forward) * 12, camera.position);
        Assert.Equal(Bird.rotation.eulerAngles, camera.eulerAngles);
        Assert.Equal("Theme", Find<AudioSource>("Camera").clip.name);

        Send("Bird", "adjust");
        FlyIntoFirstBalloon();
        Run(0.1f);
        // Inside the balloon the camera uses a fixed framing of pitch 20 and yaw 30 at 14 units,
        // pulling back to 20 during the flashback, whose clip is Memories.
        Quaternion framing = Quaternion.Euler(20, 30, 0);
        Near(framing.eulerAngles, camera.eulerAngles);
        Near(Bird.position - framing * Vector3.forward * 14, camera.position);
        RunUntil(() => Find("Flashback").active, 11);
        Run(0.1f);
        Near(Bird.position - framing * Vector3.forward * 20, camera.position);
        Assert.Equal("Memories", Find<AudioSource>("Camera").clip.name);

        RunUntil(() => Find("Petals").active, 9);
        Run(0.1f);
        // After the petals the camera is back 12 behind the bird, and SwitchSound brings back the
        // Theme clip.
        Near(Bird.position - Bird.TransformDirection(Vector3.forward) * 12, camera.position);
        Send("Camera", "SwitchSound");
        Assert.Equal("Theme", Find<AudioSource>("Camera").clip.name);
    }

    [Fact]
    public void FlashbackStepsThroughItsFiveImagesThenTurnsOff()
    {
        flashback play = Find<flashback>("Flashback");
        GUITexture form = Find<GUITexture>("Flashback");
        // TotalTime gives 6 here, while the checks below run to 9.2 s after the flashback starts.
        Assert.Equal(6, play.TotalTime());
        FlyIntoFirstBalloon();
        RunUntil(() => Find("Flashback").active, 11);
        // Alpha samples at 0.25, 0.5 and 0.9 s show it rising and then falling while Memory1 is
        // shown.
        Run(0.25f);
        float rising = form.color.a;
        Run(0.25f);
        float top = form.color.a;
        Run(0.4f);
        Assert.True(rising < top && form.color.a < top);
        Assert.Equal("Memory1", form.texture.name);
        // Each further second shows the next image, from Memory2 at 1.9 s through Memory5 at 4.9
        // s.
        foreach (string image in new[] { "Memory2", "Memory3", "Memory4", "Memory5" })
        {
            Run(1);
            Assert.Equal(image, form.texture.name);
        }
        // The form is still on at 8.9 s and is off by 9.2 s.
        Run(4);
        Assert.True(form.enabled);
        Run(0.3f);
        Assert.False(form.enabled);
    }

    [Fact]
    public void FloatingImagesFadeStepAndDriftThenGo()
    {
        // The flashback tree is activated directly and TriggerFlashback is broadcast to it, so no
        // flight is needed.
        Find("Flashback").SetActiveRecursively(true);
        Transform image = Find("Scene1").transform;
        Material material = image.renderer.material;
        Vector3 start = image.position;
        Find("Flashback").transform.BroadcastMessage("TriggerFlashback");
        Run(0.9f);
        // Alpha is above 1 at 0.9 s and under 0.2 at 1.9 s, when the texture has stepped to
        // Scene1a; x is unchanged while y has moved.
        Assert.True(material.color.a > 1);
        Run(1);
        Assert.True(material.color.a < 0.2f);
        Assert.Equal("Scene1a", material.mainTexture.name);
        Near(start.x, image.position.x);
        Assert.NotEqual(start.y, image.position.y);
        Run(0.2f);
        Assert.Equal("Scene1b", material.mainTexture.name);
        // By 4.1 s the image is gone, so Find gives null.
        Run(2);
        Assert.Null(Find("Scene1"));
    }

    [Fact]
    public void BuildingsMoveAndShiftToTheirSetValues()
    {
        // Animate goes to all four blocks at once; Block1's scale x at 6 s is 10 + 10·sin(π/4) ≈
        // 17.07.
        foreach (string block in new[] { "Block1", "Block2", "Block3", "Block4" })
            Send(block, "Animate");
        Transform grown = Find("Block1").transform;
        Run(6);
        Near(10 + 10 * Mathf.Sin(Mathf.PI / 4), grown.localScale.x, 0.1f);
        Assert.False(Find("Block4").active);
        // At 12.1 s Block1 holds scale (20, 60, 20), position (80, 0, 430) and yaw 90, Block2 is
        // Transparent/Diffuse at alpha 0.3 and a trigger, and Block3 stays Diffuse until it turns
        // white Specular by 18.1 s.
        Run(6.1f);
        Near(new Vector3(20, 60, 20), grown.localScale);
        Near(new Vector3(80, 0, 430), grown.position);
        Near(90, grown.eulerAngles.y);
        Material faded = Find<Renderer>("Block2").material;
        Assert.Equal(("Transparent/Diffuse", 0.3f), (faded.shader.name, faded.color.a));
        Assert.True(Find<Collider>("Block2").isTrigger);
        Assert.Equal("Diffuse", Find<Renderer>("Block3").material.shader.name);
        Run(6);
        Material white = Find<Renderer>("Block3").material;
        Assert.Equal(("Specular", Color.white.g), (white.shader.name, white.color.g));
        // Assert.False on a Collider uses Unity's object-to-bool conversion, which is false when
        // there is none.
        Assert.False(Find<Collider>("Block3"));

        // TurnClear fades Block1 at once to alpha 0.6, and the block is deactivated between 17.9
        // and 18.1 s later.
        Send("Block1", "TurnClear");
        Material clear = grown.renderer.material;
        Assert.Equal(("Transparent/Diffuse", 0.6f), (clear.shader.name, clear.color.a));
        Run(17.9f);
        Assert.True(Find("Block1").active);
        Run(0.2f);
        Assert.False(Find("Block1").active);
    }
}
