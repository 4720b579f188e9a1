/*
 * Places single components into bare scenes built from small helpers, advances the host clock, and
 * checks the positions, rotations, flags and printed lines each one produces. Only the diamond
 * test builds the full game scene with Start. Every test relies on GameTest for the fixed seed,
 * the captured Output and teardown.
 */
using System.Linq;
using StandIn;
using TMPro;
using TMPro.Examples;
using UnityEngine;
using Xunit;

/// <summary>Each component placed in a scene does what it says.</summary>
public class ComponentTests : GameTest
{
    /// <summary>
    /// The position is assigned after parenting, with worldPositionStays false, so at is local to
    /// the parent; with no parent it is the world position.
    /// </summary>
    static GameObject Obj(string name, Vector3 at = default, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name);
        go.SetActive(active);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = at;
        return go;
    }

    static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.True(Vector3.Distance(expected, actual) < 1e-3f, expected + " != " + actual);
    }

    static Camera TopCamera(string tag = "Untagged")
    {
        var cam = Obj("cam", new Vector3(0, 10, 0)).AddComponent<Camera>();
        cam.tag = tag;
        // A 90 degree turn about X points the camera's forward down -Y, so from (0, 10, 0) it
        // looks straight down at the origin.
        cam.transform.rotation = Quaternion.Euler(90, 0, 0);
        return cam;
    }

    static ShopMovement Shop(bool stable, float step)
    {
        // The holder starts inactive so the shop does not wake until Parts, stable and step are
        // all assigned; activating the holder last wakes the shop with those values.
        var holder = Obj("holder", active: false);
        var shop = Obj("shop", parent: holder).AddComponent<ShopMovement>();
        shop.Parts = Enumerable.Range(0, 3).Select(i => Obj("part", new Vector3(0, i, 2), shop.gameObject).transform).ToArray();
        foreach (var p in shop.Parts) p.gameObject.AddComponent<ParticleSystem>();
        shop.stable = stable;
        shop.step = step;
        holder.SetActive(true);
        return shop;
    }

    [Fact]
    public void ShopMovement_WavesThePartsWithStep4AndGlows_StableFreezes()
    {
        var shop = Shop(false, 1);
        // Step 1 was passed in, yet 4 is expected once the shop wakes, and every part's particles
        // are already playing.
        Assert.Equal(4f, shop.step);
        Assert.All(shop.Parts, p => Assert.True(p.GetComponent<ParticleSystem>().isPlaying));
        Host.Run(0.5f);
        // Each part's x follows cos(4t - iπ/4) while y and z stay at i and 2; part 2 lags part 0
        // by a quarter turn.
        for (int i = 0; i < 3; i++)
            Near(new Vector3(Mathf.Cos(4 * Time.time - i * Mathf.PI / 4), i, 2), shop.Parts[i].localPosition);

        var still = Shop(true, 2);
        Host.Run(0.5f);
        // With stable set and step 2, the x values 1, 0, -1 match cos(-iπ/2) for i = 0, 1, 2.
        // Rounding to four places absorbs float noise.
        Assert.Equal(new[] { 1f, 0f, -1f }, still.Parts.Select(p => (float)System.Math.Round(p.localPosition.x, 4)));
    }

    [Fact]
    public void MaterialAnimation_ScrollsItsOwnMaterialOnAndOnAcrossLoops()
    {
        // The renderer ends up with its own material copy, and the shared one stays at zero
        // offset. With duration 1, the offset (1, 0.5) adds up to about (2.5, 1.25) after 2.5 s,
        // so it keeps growing across loops.
        var shared = new Material();
        var renderer = Obj("scroller").AddComponent<MeshRenderer>();
        renderer.sharedMaterial = shared;
        var anim = renderer.gameObject.AddComponent<MaterialAnimation>();
        anim.duration = 1;
        anim.offset = new Vector2(1, 0.5f);
        Host.Run(2.5f);
        Assert.NotSame(shared, renderer.sharedMaterial);
        Assert.Equal(Vector2.zero, shared.mainTextureOffset);
        Assert.InRange(renderer.sharedMaterial.mainTextureOffset.x, 2.45f, 2.55f);
        Assert.InRange(renderer.sharedMaterial.mainTextureOffset.y, 1.2f, 1.3f);
    }

    [Fact]
    public void DiamondEnabler_TurnsLogicAndColliderOnOnlyWhileSeen()
    {
        // The full scene is built so the diamond prefab exists; right after instantiation, before
        // any frame, the logic and collider are both off.
        Start(seconds: 0.1f);
        var diamond = Object.Instantiate(scene.diamonds.Diamond);
        (bool, bool) On() => (diamond.GetComponent<DiamondLogic>().enabled, diamond.GetComponent<Collider>().enabled);
        Assert.Equal((false, false), On());
        Host.Step();
        Assert.Equal((true, true), On());
        diamond.transform.position = new Vector3(200, 1, 200);
        Host.Step();
        Assert.Equal((false, false), On());
    }

    [Fact]
    public void LookCamera_FacesTheMainCamera()
    {
        var cam = TopCamera("MainCamera");
        var looker = Obj("looker", new Vector3(4, 0, -3));
        looker.AddComponent<LookCamera>();
        Host.Step();
        // From (4, 0, -3) toward the camera at (0, 10, 0), the expected forward is (-4, 10, 3)
        // divided by √125.
        Near((cam.transform.position - looker.transform.position).normalized, looker.transform.forward);
    }

    [Fact]
    public void RotateAround_OrbitsTheTargetAboutWorldYAtItsSpeed()
    {
        var orbiter = Obj("orbiter", new Vector3(4, 2, 1));
        var rotate = orbiter.AddComponent<RotateAround>();
        rotate.target = Obj("target", new Vector3(1, 0, 1)).transform;
        rotate.speed = 90;
        Host.Run(1f);
        // The offset (3, 2, 0) from the target, turned 90 degrees about world Y, becomes (0, 2,
        // -3); adding the target (1, 0, 1) gives (1, 2, -2).
        Near(new Vector3(1, 2, -2), orbiter.transform.position);
    }

    [Fact]
    public void TargetFollow_FollowsXZAtItsOwnHeight_BreakParentDetaches()
    {
        // The follower starts at world (2, 6, 0); breakParent detaches it as soon as the holder
        // wakes, before any frame. It then copies the target's x and z but keeps height 6, even
        // when the target rises to y 9.
        var holder = Obj("holder", new Vector3(0, 5, 0), active: false);
        var target = Obj("target", new Vector3(7, 0, -4)).transform;
        var loose = Obj("loose", new Vector3(2, 1, 0), holder).AddComponent<TargetFollow>();
        loose.target = target;
        loose.breakParent = true;
        holder.SetActive(true);
        Assert.Null(loose.transform.parent);
        Host.Step();
        Near(new Vector3(7, 6, -4), loose.transform.position);
        target.position = new Vector3(-3, 9, 8);
        Host.Step();
        Near(new Vector3(-3, 6, 8), loose.transform.position);
    }

    [Fact]
    public void LookAtTargetUi_PointsItsDownAxisAtTheTargetWhileEnabled()
    {
        var holder = Obj("canvas", active: false);
        var target = Obj("target", new Vector3(300, 100), holder).AddComponent<RectTransform>();
        var arrow = Obj("arrow", new Vector3(100, 100), holder).AddComponent<RectTransform>();
        var look = arrow.gameObject.AddComponent<LookAtTargetUi>();
        look.target = target;
        holder.SetActive(true);
        // The target lies due right of the arrow, so -up must point right. No frame has run, so
        // the turn happens on enable.
        Near(Vector3.right, -arrow.up);

        look.enabled = false;
        // Disabling puts the rotation back to identity; re-enabling with the target straight above
        // makes -up point up.
        Assert.Equal(Quaternion.identity, arrow.rotation);
        target.position = new Vector3(100, 400, 0);
        look.enabled = true;
        Near(Vector3.up, -arrow.up);
    }

    [Fact]
    public void VisibilityManager_PrintsWhenSeenAndWhenLost()
    {
        TopCamera();
        var go = Obj("seen");
        go.AddComponent<MeshRenderer>();
        go.AddComponent<VisibilityManager>();
        // The renderer at the origin is seen on the first frame; after it moves to x 50 it is
        // expected to be lost.
        Host.Step();
        Assert.Contains("I AM VISIBLE! ", Output);
        Assert.DoesNotContain("I AM INVISIBLE! ", Output);
        go.transform.position = new Vector3(50, 0, 0);
        Host.Step();
        Assert.Contains("I AM INVISIBLE! ", Output);
    }

    [Fact]
    public void TestManager_EnablesEnemyHeadsHalfASecondAfterStart()
    {
        // Both heads are inactive and share a name but sit under differently named parents. Only
        // the head under _Enemy_1 should wake, between 0.4 and 0.6 s.
        var enemy = Obj("SnakeHead", default, Obj("_Enemy_1"), false);
        var other = Obj("SnakeHead", default, Obj("Player_1"), false);
        Obj("tests").AddComponent<TestManager>();
        Host.Run(0.4f);
        Assert.False(enemy.activeSelf);
        Host.Run(0.2f);
        Assert.True(enemy.activeSelf);
        Assert.False(other.activeSelf);
    }

    [Fact]
    public void Benchmark03_SpawnsYellowAtSignsAsTextMeshProOrTextMesh()
    {
        // The default spawn type makes TextMeshPro objects, and SpawnType 1 makes TextMesh objects
        // that use TheFont and its material. The counts 3 and 2 show that each spawner makes only
        // its own kind, NumberOfNPC of them.
        Obj("bench").AddComponent<Benchmark03>().NumberOfNPC = 3;
        var legacy = Obj("legacy").AddComponent<Benchmark03>();
        legacy.NumberOfNPC = 2;
        legacy.SpawnType = 1;
        legacy.TheFont = new Font();
        Host.Step();

        var yellow = new Color(1, 1, 0, 1);
        var pro = Host.AllObjects.Select(g => g.GetComponent<TextMeshPro>()).Where(t => t != null).ToArray();
        Assert.Equal(3, pro.Length);
        Assert.All(pro, t => Assert.Equal(("@", 96f, yellow), (t.text, t.fontSize, t.color)));
        var meshes = Host.AllObjects.Select(g => g.GetComponent<TextMesh>()).Where(t => t != null).ToArray();
        Assert.Equal(2, meshes.Length);
        Assert.All(meshes, t => Assert.Equal(("@", 96, yellow, legacy.TheFont, legacy.TheFont.material),
            (t.text, t.fontSize, t.color, t.font, t.GetComponent<Renderer>().sharedMaterial)));
    }
}
