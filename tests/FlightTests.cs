/*
 * Checks the bird's flight controls once the opening has ended. These cover the Fly button's speed
 * and glide, turning and rolling on the axes, a solid stop, the see-through fading of objects
 * behind the bird, the navigation spark and the bird's messages. The constructor plays the opening
 * through StartFlight after the base class has built the scene, so each test starts with the bird
 * in control. Speeds are read with Step, which flies one frame and measures the distance covered.
 */
using UnityEngine;
using Xunit;

public class FlightTests : SceneTest
{
    public FlightTests() => StartFlight();

    /// <summary>
    /// Holds Fly for one frame of the given length and returns the distance moved in it; the
    /// buttons are cleared afterwards, so later runs glide.
    /// </summary>
    static float Step(float frameTime = GameScene.FrameTime)
    {
        Vector3 before = Bird.position;
        Input.buttons.Add("Fly");
        Engine.Frame(frameTime);
        Input.buttons.Clear();
        return Vector3.Distance(before, Bird.position);
    }

    [Fact]
    public void FlyRisesToFullSpeedAndLettingGoGlidesToAStop()
    {
        Animation animation = Find<Animation>("Bird");
        // At the 180° in 3.6 s shown by the horizontal test, this turn-only hold is a quarter
        // turn. A 0.1 s Fly then starts the sound and the fly animation at speed 0.55, alongside
        // idle.
        Hold(1.8f + GameScene.FrameTime, false, 1);
        Hold(0.1f);
        Assert.True(Find<AudioSource>("Bird").isPlaying);
        AnimationState fly = animation["fly"];
        Assert.Equal((true, 0.55f), (fly.enabled, fly.speed));
        Assert.True(animation["idle"].enabled);
        // After 2.5 s one frame covers 3 units, and after 0.6 s more it covers 3.6; a frame twice
        // as long covers 7.2, so at full speed distance scales with frame time.
        Hold(2.5f);
        Near(3, Step());
        Hold(0.6f);
        Near(3.6f, Step());
        Near(7.2f, Step(2 * GameScene.FrameTime));

        // Letting go plays fly backwards at -0.7, the bird stops within 2.5 s, and fly is then
        // disabled.
        Run(0.1f);
        Assert.Equal((true, -0.7f), (fly.enabled, fly.speed));
        Run(2.5f);
        Vector3 stopped = Bird.position;
        Run(0.5f);
        Near(stopped, Bird.position, 0.05f);
        Assert.False(fly.enabled);
    }

    [Fact]
    public void RollPastHalfATurnIsLevelledAndTurningWorksAgain()
    {
        // Pitching for a second and then turning in flight rolls the bird to between 300 and 360
        // on z. Three seconds level it to 0, and turning then changes the heading by over 10°.
        Input.axes["Vertical"] = -1;
        Run(1);
        Input.axes.Clear();
        Hold(0.5f, true, 1);
        Assert.InRange(Bird.eulerAngles.z, 300, 360);
        Run(3);
        Near(0, Bird.eulerAngles.z);
        float heading = Bird.eulerAngles.y;
        Hold(0.5f, false, 1);
        Assert.True(Bird.eulerAngles.y > heading + 10);
    }

    [Fact]
    public void VerticalTurnsTheBirdAboutX()
    {
        Input.axes["Vertical"] = -1;
        Run(0.5f);
        // Half a second at -1 gives a pitch of -24.17°, which eulerAngles shows as 360 - 24.17
        // because it reports angles from 0 to 360.
        Near(new Vector3(360 - 24.17f, 0, 0), Bird.eulerAngles, 0.1f);
    }

    [Fact]
    public void HorizontalTurnsTheBirdAndASolidObjectStopsIt()
    {
        // Turning alone for 3.6 s plus a frame faces the bird to 180°. A second of flight then
        // keeps it within 2.5 of the origin with the fly animation off, so something solid stops
        // it.
        Hold(3.6f + GameScene.FrameTime, false, 1);
        Near(new Vector3(0, 180, 0), Bird.eulerAngles, 0.1f);
        Hold(1);
        Assert.InRange(Vector3.Distance(new Vector3(0, 0, 0), Bird.position), 0, 2.5f);
        Assert.False(Find<Animation>("Bird")["fly"].enabled);
    }

    [Fact]
    public void StopTakesControlAndResumeGivesItBack()
    {
        Hold(0.1f);
        // stop freezes position and rotation against both Fly and the axis, and resume lets a
        // second of flight cover over 10 units.
        Send("Bird", "stop");
        (Vector3, Vector3) held = (Bird.position, Bird.eulerAngles);
        Hold(1, true, 1);
        Assert.Equal(held, (Bird.position, Bird.eulerAngles));
        Send("Bird", "resume");
        Hold(1);
        Assert.True(Bird.position.z > held.Item1.z + 10);
    }

    [Fact]
    public void ShortNamedObjectBehindTheBirdTurnsSeeThroughUntilTheBirdLeaves()
    {
        Material wall = Find<Renderer>("Wall").material;
        Run(0.1f);
        // The faded wall has red 0.4 and alpha 0.5 until half a second of flight restores its red
        // to white.
        Assert.Equal((0.4f, 0.5f, "Transparent/Diffuse"), (wall.color.r, wall.color.a, wall.shader.name));
        Transform rock = Find("Rock").transform;
        (rock.position, rock.localScale) = (new Vector3(0, 0, -1.5f), new Vector3(4, 4, 1));
        Run(0.1f);
        Assert.Equal((1f, "Diffuse"), (wall.color.a, wall.shader.name));
        Assert.Equal((0.5f, "Transparent/Diffuse"), (rock.renderer.material.color.a, rock.renderer.material.shader.name));
        Hold(0.5f);
        Assert.Equal((Color.white.r, 1f, "Diffuse"), (wall.color.r, wall.color.a, wall.shader.name));
        Assert.Equal((1f, "Diffuse"), (rock.renderer.material.color.a, rock.renderer.material.shader.name));
    }

    [Fact]
    public void LongNamedObjectBehindTheBirdStaysAsItIs()
    {
        // The scene is rebuilt after the constructor's flight so the wall can be renamed before
        // the opening; under the longer name it is not faded.
        GameScene.Build();
        Find("Wall").name = "WallOfTheOldTown";
        StartFlight();
        Material wall = Find<Renderer>("WallOfTheOldTown").material;
        Run(0.1f);
        Assert.Equal((1f, "Diffuse"), (wall.color.a, wall.shader.name));
    }

    [Fact]
    public void SparkLeadsToTheBalloonThenRestsAndTurnsTheBirdToIt()
    {
        Transform spark = Find("Spark").transform, balloon = Find("Balloon1").transform;
        ParticleEmitter emitter = Find<ParticleEmitter>("Spark");
        Hold(1, false, 1);
        // Turning flight for a second, then a second's run, finds the spark emitting on the x = 0
        // line between z 20 and 340.
        Run(1);
        Assert.True(emitter.emit);
        Assert.InRange(spark.position.z, 20, 340);
        Near(0, spark.position.x);

        // The spark stops within 60 of Balloon1 and jumps to the bird a frame later. It stays off
        // for 20 s, and when it starts again the bird's yaw has been brought to about 0.
        RunUntil(() => !emitter.emit);
        Assert.InRange(Vector3.Distance(spark.position, balloon.position), 0, 60);
        Run(0.1f);
        Assert.Equal(Bird.position, spark.position);
        Run(20);
        Assert.False(emitter.emit);
        RunUntil(() => emitter.emit, 20);
        Near(0, Bird.eulerAngles.y, 0.5f);
    }

    [Fact]
    public void SwitchAdjustAndNaviMessagesSteerTheNavigation()
    {
        Transform spark = Find("Spark").transform;
        // After one switchBalloon, adjust turns the bird to yaw 18.43°, the angle whose tangent is
        // 1/3, and naviStart then sends the spark toward positive x.
        Send("Bird", "switchBalloon");
        Send("Bird", "adjust");
        Near(18.43f, Bird.eulerAngles.y, 0.1f);
        Send("Bird", "naviStart");
        Run(1);
        Assert.True(spark.position.x > 1);

        // NoNavi holds the spark still for a second, and Navi lets it move on.
        Send("Bird", "NoNavi");
        Vector3 held = spark.position;
        Run(1);
        Assert.Equal(held, spark.position);
        Send("Bird", "Navi");
        Run(1);
        Assert.True(spark.position.x > held.x);

        // With switchBalloon sent 13 times in all, naviStart and adjust leave the spark on the
        // bird.
        for (int i = 0; i < 12; i++)
            Send("Bird", "switchBalloon");
        Send("Bird", "naviStart");
        Send("Bird", "adjust");
        Run(1);
        Assert.Equal(Bird.position, spark.position);
    }

    [Fact]
    public void MoveTGlidesTheBirdToItsLastPlaceAndResizeEnlargesIt()
    {
        // resize sets the bird's scale to 18 and its distance field to 45. After stop, MoveT
        // zeroes the rotation and carries the bird over about 20 s to near (-456, -29, 52), and
        // Fly then works again.
        Send("Bird", "resize");
        Assert.Equal((new Vector3(18, 18, 18), 45f), (Bird.localScale, Find<movescript>("Bird").distance));
        Hold(0.5f, false, 1);
        Send("Bird", "stop");
        Send("Bird", "MoveT");
        Assert.Equal(Quaternion.identity.eulerAngles, Bird.eulerAngles);
        Run(10);
        Assert.InRange(Bird.position.z, -400, 0);
        Run(10.1f);
        Near(new Vector3(-456.2286f, -29.2209f, 51.65979f), Bird.position, 1.5f);
        Hold(0.5f);
        Assert.True(Bird.position.z > 60);
    }
}
