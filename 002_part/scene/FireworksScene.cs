/*
 * Builds the fireworks show: first the prefabs, then the scene objects that use them. The trail
 * and crackling prefabs feed the trail and crackling explosions, the three explosions feed the
 * rocket, and the rocket feeds the launcher. The camera's GUIControl is given the launcher and
 * black screen, and UpdateSettings gets the explosions, smoke, glow and rocket. The helpers make
 * prefabs, children, particle systems and clips, each with fixed settings.
 */
using UnityEngine;

/// <summary>
/// Builds the fireworks show scene: the camera with GUIControl, the RocketLauncher with its rocket
/// and explosion prefabs, UpdateSettings and the ninja.
/// </summary>
public static class FireworksScene
{
    public static void Build()
    {
        // Shared base colours; every explosion and the rocket take a copy of this array.
        var colors = new Color[] { new Color(1, 0.3f, 0.2f), new Color(0.3f, 1, 0.4f), new Color(0.3f, 0.5f, 1), new Color(1, 0.9f, 0.3f) };

        var trail = Prefab("Trail");
        var gravity = trail.AddComponent<Gravity>();
        // Pulls trails with a force of -2 for 1.5.
        gravity.force = -2;
        gravity.time = 1.5f;
        trail.AddComponent<Rigidbody>();
        trail.AddComponent<Renderer>();
        var smoke = Child(trail, "Smoke");
        // Smoke lives 2 and keeps emitting, not one-shot.
        Particles(smoke, 2, false);
        var sparkle = Child(trail, "Sparkle");
        sparkle.AddComponent<Renderer>();
        sparkle.AddComponent<GetParentColor>();

        var crackling = Prefab("Crackling");
        crackling.AddComponent<Renderer>();
        // Crackling fires once, with particles living 1.5.
        Particles(crackling, 1.5f, true);
        crackling.AddComponent<Firework_anim>().emitColor = new Color[] { Color.white, new Color(1, 0.8f, 0.3f) };
        Child(crackling, "Spark").AddComponent<Randomvelocity>().speed = 2;

        var basic = Explosion("BasicExplosion", colors);
        var glow = Child(basic.gameObject, "Glow");
        basic.glow = glow.AddComponent<Renderer>();
        Particles(glow, 1, false);
        // The glow child goes after 0.3, sooner than its particles' lifetime of 1.
        glow.AddComponent<DestroyTime>().time = 0.3f;
        basic.gameObject.AddComponent<RandomRotation>();

        var trails = Explosion("TrailExplosion", colors);
        trails.isBasicExplosion = false;
        trails.trail = trail.transform;
        // Twelve trails per burst, made from the trail prefab at velocity 8.
        trails.trails = 12;
        trails.trailVelocity = 8;

        var crackle = Explosion("CracklingExplosion", colors);
        crackle.crackling = true;
        // This explosion spawns the crackling prefab made above.
        crackle.cracklingEffect = crackling.transform;

        var rocketObject = Prefab("Rocket");
        var rocket = rocketObject.AddComponent<Rocket>();
        rocket.force = 12;
        rocket.timeMin = 1.5f;
        // The rocket's time, between 1.5 and 2.5.
        rocket.timeMax = 2.5f;
        // Explosion order: basic, trail, crackle; settings.fireWorks below uses the same order.
        rocket.explosions = new Transform[] { basic.transform, trails.transform, crackle.transform };
        // Clone gives the rocket its own array, so changing one array's colours leaves the others
        // as they were.
        rocket.colors = (Color[])colors.Clone();
        rocketObject.AddComponent<Rigidbody>();
        rocketObject.AddComponent<Renderer>();
        rocketObject.AddComponent<AudioSource>().clip = Clip("RocketWhistle");
        Particles(rocketObject, 1, false);
        var rocketGlow = Child(rocketObject, "Glow");
        // The same glow object is listed in settings.glowEffects.
        rocket.glow = rocketGlow.AddComponent<ParticleEmitter>();
        rocketGlow.AddComponent<ParticleAnimator>();

        var launcher = new GameObject("RocketLauncher").AddComponent<RocketLauncher>();
        launcher.rocket = rocketObject.transform;
        launcher.randomxz = 2;
        launcher.speed = 25;
        launcher.speedRandom = 5;

        var blackScreen = new GameObject("BlackScreen").AddComponent<GUITexture>();
        // Black with zero alpha, so it starts invisible.
        blackScreen.color = new Color(0, 0, 0, 0);

        var cameraObject = new GameObject("Main Camera");
        cameraObject.transform.position = new Vector3(0, 20, -80);
        cameraObject.AddComponent<Camera>().orthographic = false;
        cameraObject.AddComponent<AudioSource>().clip = Clip("Music");
        var control = cameraObject.AddComponent<GUIControl>();
        control.speed = 10;
        control.rocketLauncher = launcher;
        control.blackScreen = blackScreen;

        var settings = new GameObject("Settings").AddComponent<UpdateSettings>();
        settings.colors = new Color[] { Color.white, new Color(1, 0.5f, 1), new Color(0.5f, 1, 1), new Color(1, 1, 0.5f) };
        settings.fireWorks = new Explosion[] { basic, trails, crackle };
        // Particles added an emitter to the smoke child, so GetComponent finds it here.
        settings.smokeEffects = new ParticleEmitter[] { smoke.GetComponent<ParticleEmitter>() };
        settings.glowEffects = new GameObject[] { rocketGlow };
        settings.rocket = rocket;
        settings.smokeSettings = new SmokeSettingsClass();
        settings.smokeSettings.randomVelocity = new Vector3(1, 1, 1);
        settings.glowGrow = 0.5f;

        var ninja = new GameObject("Ninja");
        ninja.AddComponent<ninja>();
        var animation = ninja.AddComponent<Animation>();
        animation.AddClip(new AnimationClip { length = 1 }, "Idle");
        // Idle lasts 1 and Wave 2.
        animation.AddClip(new AnimationClip { length = 2 }, "Wave");
    }

    static Explosion Explosion(string name, Color[] colors)
    {
        var go = Prefab(name);
        var explosion = go.AddComponent<Explosion>();
        // Each explosion gets its own copy of the colours.
        explosion.explosionColors = (Color[])colors.Clone();
        go.AddComponent<Renderer>();
        go.AddComponent<AudioSource>().clip = Clip("Explosion");
        Particles(go, 2, true);
        return explosion;
    }

    static GameObject Prefab(string name)
    {
        return Engine.MakePrefab(new GameObject(name));
    }

    static GameObject Child(GameObject parent, string name)
    {
        var go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go;
    }

    // Particles that live the given seconds; the object goes when they are done.
    static void Particles(GameObject go, float lifetime, bool oneShot)
    {
        var emitter = go.AddComponent<ParticleEmitter>();
        emitter.maxEnergy = lifetime;
        emitter.oneShot = oneShot;
        go.AddComponent<ParticleAnimator>().autodestruct = true;
    }

    static AudioClip Clip(string name)
    {
        // A named clip 2 long with no sound data.
        return new AudioClip { name = name, length = 2 };
    }
}
