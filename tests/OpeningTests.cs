/*
 * Checks the opening: the slideshow of forms with its button, and the handover to the bird and the
 * spark. With the Opening object off, it also checks the title and hint texts that hold back the
 * bird's first flight. Times below add up from the scene's start.
 */
using UnityEngine;
using Xunit;

public class OpeningTests : SceneTest
{
    [Fact]
    public void SlideshowWaitsForFlyThenHandsTheGameToTheBird()
    {
        // At 0.5 s Slide1 shows at an alpha between 0.8 and 0.9, the button is unseen, and the
        // bird is inactive.
        Run(0.5f);
        Material form1 = Find<Renderer>("Form1").material, form2 = Find<Renderer>("Form2").material;
        Material button = Find<Renderer>("Form3").material;
        Assert.Equal("Slide1", form1.mainTexture.name);
        Assert.InRange(form1.color.a, 0.8f, 0.9f);
        Assert.Equal(("Button", 0f), (button.mainTexture.name, button.color.a));
        Assert.False(Find("Bird").active);

        // Fly held from 0.5 to 2.5 s does nothing; the button then fades in to about 0.5 at 4.5 s
        // and 0.83 at 6.5 s.
        Hold(2);
        Assert.Null(form2.mainTexture);
        Near(new Vector3(0, 50, -10), Find("Camera").transform.position);
        Run(2);
        Near(0.5f, button.color.a, 0.05f);
        Run(2);
        Near(0.83f, button.color.a, 0.05f);

        // Pressing Fly at 6.5 s brings Slide2, hides the button, and puts the camera 12 behind the
        // bird.
        Hold(0.5f);
        Assert.Equal("Slide2", form2.mainTexture.name);
        Assert.Equal(0, button.color.a);
        Near(Bird.position - Vector3.forward * 12, Find("Camera").transform.position);

        // Slides move on every 3 s, with Form1 taking Form2's image. The bird appears between 13
        // and 14.5 s without the spark, and by 18.5 s the forms, the light and the opening
        // component are gone and the spark emits.
        Run(3);
        Assert.Equal("Slide2", form1.mainTexture.name);
        Assert.Equal("Slide3", form2.mainTexture.name);
        Run(3);
        Assert.Equal("Slide3", form1.mainTexture.name);
        Assert.False(Find("Bird").active);
        Run(1.5f);
        Assert.True(Find("Bird").active);
        Assert.False(Find<ParticleEmitter>("Spark").emit);

        Run(4);
        Assert.False(Find("Form1").active || Find("Form2").active || Find("Form3").active);
        Assert.False(Find<Light>("Opening").enabled);
        Assert.Null(Find("Opening").GetComponent<opening>());
        Assert.True(Find<ParticleEmitter>("Spark").emit);
    }

    [Fact]
    public void TitleAndHintsFadeInAndFlyEndsThemOnlyAfterTheLast()
    {
        // With the Opening object off, the texts run alone: EXODUS at 30 points in denser fog,
        // then the first hint at 20 points in thinner fog.
        Find("Opening").active = false;
        GUIText text = Find<GUIText>("Text");
        Run(3);
        Assert.Equal("EXODUS", text.text);
        Assert.Equal(30, text.fontSize);
        Near(0.0352f, RenderSettings.fogDensity, 0.001f);
        Color grey = text.font.material.color;
        Assert.Equal((0.1f, 1f), (grey.r, grey.a));

        Hold(2.5f);
        Assert.Equal("Use Joystick or direction buttons to rotate", text.text);
        Assert.Equal(20, text.fontSize);
        Assert.Equal((-168.5721f, -9.330306f), (text.pixelOffset.x, text.pixelOffset.y));
        Near(0.005f, RenderSettings.fogDensity, 0.001f);
        Assert.True(text.enabled);
        // Fly during the hints leaves the bird at the origin; only after the last hint does Fly
        // turn off the text and its component and move the bird.
        Hold(1);
        Assert.Equal(new Vector3(0, 0, 0), Bird.position);

        Run(4.5f);
        Assert.Equal("Press 'X'(on game controller) or 'Shift' to fly", text.text);
        Hold(0.5f);
        Assert.False(text.enabled);
        Assert.False(Find<instruction>("Text").enabled);
        Assert.True(Bird.position.z > 1);
    }
}
