// The scene, built in code as the engine would load it: every script of src/ on its object and wired
// as its fields need. Textures, clips and sounds are blank placeholders that have only a name.
using System;
using UnityEngine;

public static class GameScene
{
    public const float FrameTime = 1f / 60;

    public static GameObject Find(string name) => Engine.objects.Find(o => o.name == name);

    public static T Find<T>(string name) where T : Component => Find(name).GetComponent<T>();

    // Runs the frames of that many seconds.
    public static void Run(float seconds)
    {
        for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--)
            Engine.Frame(FrameTime);
    }

    public static void Build()
    {
        Engine.Reset();
        RenderSettings.fogColor = new Color(0.5f, 0.5f, 0.5f, 1);

        GameObject bird = Add("Bird", 0, 0, 0);
        var flight = bird.AddComponent<movescript>();
        bird.AddComponent<Animation>();
        bird.AddComponent<AudioSource>().clip = new AudioClip { name = "Wings" };
        flight.idleAnimation = new AnimationClip { name = "idle" };
        flight.walkAnimation = new AnimationClip { name = "fly" };
        flight.spark = Add("Spark", 0, 0, 0).AddComponent<ParticleEmitter>().transform;

        GameObject camera = Add("Camera", 0, 50, -10);
        camera.AddComponent<Camera>();
        camera.AddComponent<AudioSource>();
        camera.AddComponent<cameraFollow>().tracks = new[] { new AudioClip { name = "Theme" }, new AudioClip { name = "Memories" } };

        GameObject title = Add("Text", 0, 0, 0);
        var hints = title.AddComponent<instruction>();
        hints.text = title.AddComponent<GUIText>();
        hints.sora = bird.transform;

        GameObject slideshow = Add("Opening", 0, 0, 0);
        var slides = slideshow.AddComponent<opening>();
        slides.bigImg = Textures("Slide1", "Slide2", "Slide3");
        slides.button = Textures("Button")[0];
        slides.timeGroup = new float[] { 3, 3, 3 };
        slides.form1 = Quad("Form1", camera);
        slides.form2 = Quad("Form2", camera);
        slides.form3 = Quad("Form3", camera);
        slides.target = bird.transform;
        slides.light1 = Lamp(slideshow, true);
        slides.cam = camera.GetComponent<Camera>();

        Solid("Wall", 0, -3, 4, 1);
        Solid("Rock", 0, 700, 60, 20);

        GameObject tower = Add("Tower", 30, 0, 60);
        tower.AddComponent<Renderer>().material.SetFloat("_Outline", 0.004f);
        tower.AddComponent<lineShift>().target = bird.transform;

        var towering = Block("Block1", 60, 430);
        towering.scale = towering.move = towering.rotate = true;
        towering.scaleX = towering.scaleZ = 20;
        towering.scaleY = 60;
        towering.pX = 80;
        towering.pZ = 430;
        towering.rY = 90;
        var fading = Block("Block2", -60, 430);
        fading.gameObject.AddComponent<Collider>();
        fading.shiftMaterial = fading.makeTrigger = true;
        fading.transShader = Shader.Find("Transparent/Diffuse");
        fading.transColor = new Color(1, 1, 1, 0.3f);
        var colouring = Block("Block3", 60, 370);
        colouring.isColor = colouring.shiftMaterial = true;
        var hidden = Block("Block4", -60, 370);
        hidden.isvisible = false;

        GameObject memory = Add("Flashback", 0, 0, 0);
        var memories = memory.AddComponent<flashback>();
        memories.form = memory.AddComponent<GUITexture>();
        memories.flashbacks = Textures("Memory1", "Memory2", "Memory3", "Memory4", "Memory5");
        memories.shift1 = memories.shift2 = memories.shift3 = memories.shift4 = 1;
        memories.shift5 = 2;
        memory.AddComponent<buildingAnimationScript>();
        for (int i = 1; i <= 2; i++)
        {
            GameObject image = Add("Scene" + i, 10 * i - 15, 10, 390, memory.transform);
            var floating = image.AddComponent<flashback_new>();
            floating.flashbacks = Textures($"Scene{i}a", $"Scene{i}b");
            floating.flashtimes = new float[] { 2, 2 };
            floating.flashcount = 2;
            Material m = image.AddComponent<Renderer>().material;
            m.mainTexture = floating.flashbacks[0];
            m.color = new Color(1, 1, 1, 0);
        }
        memory.SetActiveRecursively(false);

        GameObject group = Add("Petals", 0, 0, 380);
        group.AddComponent<petalGroup>().target = bird.transform;
        for (int i = 1; i <= 2; i++)
        {
            GameObject petal = Add("Petal" + i, 0, 0, 0, group.transform);
            petal.AddComponent<Renderer>();
            var swirl = petal.AddComponent<petalbehavior>();
            swirl.target = group.transform;
            swirl.texturePetal = new Texture2D { name = "Petal" };
            swirl.angleX = 90 * i;
        }
        group.SetActiveRecursively(false);

        GameObject home = Add("Hometown", 0, -50, 1500);
        home.AddComponent<Renderer>();
        home.AddComponent<hometown>();

        GameObject end = Add("Ending", 0, 0, 0);
        var ending = end.AddComponent<ending>();
        ending.bigImg = Textures("End1", "End2");
        ending.timeGroup = new float[] { 3, 3 };
        ending.form1 = Quad("EndForm1", camera);
        ending.form2 = Quad("EndForm2", camera);
        ending.form1.gameObject.active = ending.form2.gameObject.active = false;
        ending.light1 = Lamp(end, false);

        BalloonBehavior first = Balloon("Balloon1", 0, 400, true), second = Balloon("Balloon2", 300, 900, false);
        first.nextBaloom = second.transform;
        second.nextBaloom = home.transform;
        flight.baloomList = new[] { first.transform, second.transform };
        Light glow = Lamp(Add("Glow", 0, 30, 400), false), colour = Lamp(Add("ColourLight", 0, 30, 420), false);
        glow.intensity = 2;
        foreach (BalloonBehavior b in new[] { first, second })
        {
            b.camerA = camera.GetComponent<Camera>();
            b.flashback = memory.transform;
            b.blackbuildings = new[] { towering.transform, fading.transform, colouring.transform, hidden.transform };
            b.petals = new[] { group.transform };
            b.slight = new[] { glow };
            b.colorLight = new[] { colour };
        }
    }

    static GameObject Add(string name, float x, float y, float z, Transform parent = null)
    {
        var o = new GameObject(name);
        o.transform.parent = parent;
        o.transform.localPosition = new Vector3(x, y, z);
        return o;
    }

    static Texture[] Textures(params string[] names) => Array.ConvertAll(names, n => (Texture)new Texture2D { name = n });

    static Light Lamp(GameObject o, bool on)
    {
        var light = o.AddComponent<Light>();
        light.enabled = on;
        return light;
    }

    static Transform Quad(string name, GameObject camera)
    {
        GameObject quad = Add(name, 0, 0, 2, camera.transform);
        quad.AddComponent<Renderer>();
        return quad.transform;
    }

    static void Solid(string name, float x, float z, float size, float depth)
    {
        GameObject o = Add(name, x, 0, z);
        o.transform.localScale = new Vector3(size, size, depth);
        o.AddComponent<Renderer>();
        o.AddComponent<Collider>();
    }

    static buildingAnimationScript Block(string name, float x, float z)
    {
        GameObject o = Add(name, x, 0, z);
        o.transform.localScale = new Vector3(10, 30, 10);
        o.AddComponent<Renderer>().material.color = new Color(0.1f, 0.1f, 0.1f, 1);
        return o.AddComponent<buildingAnimationScript>();
    }

    static BalloonBehavior Balloon(string name, float x, float z, bool shown)
    {
        GameObject o = Add(name, x, 0, z);
        o.transform.localScale = new Vector3(40, 40, 40);
        o.AddComponent<Renderer>();
        o.AddComponent<Collider>().isTrigger = true;
        var balloon = o.AddComponent<BalloonBehavior>();
        balloon.spotLight = Lamp(Add(name + "Spot", 0, 1, 0, o.transform), shown);
        balloon.particles = new[] { Add(name + "Sparkle", 0, 0, 0, o.transform).AddComponent<ParticleEmitter>() };
        balloon.timeInterval = 8;
        balloon.caX = 20;
        balloon.caY = 30;
        o.SetActiveRecursively(shown);
        return balloon;
    }
}
