// The start: builds the scene, then takes one command a line from standard input, runs the frames
// and prints what a player would see after each.
//   wait SECONDS [BUTTON ...] [AXIS=VALUE ...]   runs frames with those held, all else released
//   send OBJECT MESSAGE [NUMBER]                 sends a message as the scene's own events would
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

GameScene.Build();
Print();
for (string line; (line = Console.ReadLine()) != null;)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0 || words[0].StartsWith('#'))
        continue;
    Console.WriteLine("> " + line);
    if (Run(words))
        Print();
    else
        Console.WriteLine("cannot read this line; skipped");
}

static bool Run(string[] words)
{
    if (words[0] == "wait" && words.Length > 1 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
    {
        Input.buttons.Clear();
        Input.axes.Clear();
        foreach (string held in words.Skip(2))
        {
            string[] axis = held.Split('=');
            if (axis.Length == 1)
                Input.buttons.Add(held);
            else if (float.TryParse(axis[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float value))
                Input.axes[axis[0]] = value;
            else
                return false;
        }
        GameScene.Run(seconds);
        return true;
    }
    if (words[0] == "send" && words.Length is 3 or 4 && GameScene.Find(words[1]) is GameObject o)
    {
        float number = 0;
        if (words.Length == 4 && !float.TryParse(words[3], NumberStyles.Float, CultureInfo.InvariantCulture, out number))
            return false;
        o.transform.SendMessage(words[2], words.Length == 4 ? number : null);
        return true;
    }
    return false;
}

static void Print()
{
    Console.WriteLine($"time {Time.time:0.00}  fog {RenderSettings.fogDensity:0.0000} {RenderSettings.fogColor}");
    foreach (GameObject o in Engine.objects.Where(o => o.active))
    {
        Transform t = o.transform;
        var parts = new List<string> { $"  {o.name} at {t.position} scale {t.localScale} angles {t.eulerAngles}" };
        if (o.renderer is Renderer r)
        {
            Material m = r.material;
            parts.Add($"material {m.color} {m.mainTexture?.name ?? "-"} {m.shader.name}{(r.enabled ? "" : " hidden")}");
            if (m.HasProperty("_Outline"))
                parts.Add($"_Outline {m.GetFloat("_Outline"):0.0000}");
        }
        if (o.collider is Collider c && c is not CharacterController)
            parts.Add(c.isTrigger ? "trigger" : "solid");
        if (o.GetComponent<Light>() is Light light)
            parts.Add(light.enabled ? $"light on {light.intensity:0.00}" : "light off");
        if (o.GetComponent<GUIText>() is GUIText text)
            parts.Add(text.enabled ? $"text \"{text.text}\" size {text.fontSize} {text.font.material.color}" : "text off");
        if (o.GetComponent<GUITexture>() is GUITexture gui)
            parts.Add(gui.enabled ? $"gui {gui.color} {gui.texture?.name ?? "-"}" : "gui off");
        if (o.audio is AudioSource audio && audio.isPlaying)
            parts.Add($"playing {audio.clip?.name}");
        if (o.animation is Animation animation && animation.playing.Any())
            parts.Add("clips " + string.Join(" ", animation.playing.Select(s => $"{s.name}({s.speed})")));
        if (o.particleEmitter is ParticleEmitter particles && particles.emit)
            parts.Add($"emitting toward {particles.worldVelocity}");
        var scripts = o.GetComponents(typeof(MonoBehaviour)).Cast<MonoBehaviour>().Where(s => s.enabled).Select(s => s.GetType().Name);
        if (scripts.Any())
            parts.Add("scripts " + string.Join(" ", scripts));
        Console.WriteLine(string.Join(" | ", parts));
    }
}
