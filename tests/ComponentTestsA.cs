using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using AlneNo.Vibrations;
using Coffee.UIExtensions;
using Solrotix.DragRaycast;
using TelbeNex;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using VelbeTec;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>Library components, half A: each put on objects as a scene would, then run frames or called.</summary>
public class ComponentTestsA
{
    public ComponentTestsA()
    {
        TestWorld.Reset();
    }

    // ---------- helpers ----------

    // A new object with T; setup runs before the object wakes (OnValidate/Awake).
    static T Make<T>(Action<T> setup = null, string name = "obj") where T : Component
    {
        var go = new GameObject(name);
        // AddComponent on an inactive object holds back Awake until the SetActive(true) below, so
        // that wake-up sees the values setup wrote.
        go.SetActive(false);
        var c = go.AddComponent<T>();
        setup?.Invoke(c);
        go.SetActive(true);
        return c;
    }

    // n children named c0.., parked at (5,5,5).
    static void Kids(Component parent, int n)
    {
        for (int i = 0; i < n; i++)
        {
            var c = new GameObject("c" + i).transform;
            // worldPositionStays is false, so the child takes the parent's space without a
            // compensating offset before (5,5,5) is applied.
            c.SetParent(parent.transform, false);
            c.localPosition = new Vector3(5, 5, 5);
        }
    }

    static FieldInfo Field(Type t, string name)
    {
        // Walks up the base types because GetField with NonPublic does not return private fields
        // declared on a base class. A missing name throws MissingFieldException, so a renamed
        // field fails the test loudly.
        for (; t != null; t = t.BaseType)
        {
            var f = t.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            if (f != null) return f;
        }
        throw new MissingFieldException(name);
    }

    static void Set(object o, string field, object v) => Field(o.GetType(), field).SetValue(o, v);

    /// <summary>
    /// The cast to T throws InvalidCastException if the field holds another type.
    /// </summary>
    static T Get<T>(object o, string field) => (T)Field(o.GetType(), field).GetValue(o);

    static void Frames(int n)
    {
        // One unpaused frame adds about 1/60 ≈ 0.0167 s, as the FSM test's duration check shows.
        for (int i = 0; i < n; i++) Host.Frame();
    }

    static void Near(Vector3 want, Vector3 got, float eps = 0.01f)
    {
        // Vector3.ToString prints two decimals, so a miss of under 0.005 per axis can print two
        // equal-looking vectors.
        Assert.True((want - got).magnitude < eps, $"want {want}, got {got}");
    }

    // What the engine printed (audio, haptics, captures) while a runs.
    static string Out(Action a)
    {
        var old = Console.Out;
        var w = new StringWriter();
        Console.SetOut(w);
        // finally restores the console even when a throws, so a failed assertion inside does not
        // leave later output captured.
        try { a(); }
        finally { Console.SetOut(old); }
        return w.ToString();
    }

    /// <summary>
    /// Counts non-overlapping occurrences as pieces minus one. For example, "play click|play click"
    /// splits into 3 pieces, giving 2, and empty text gives 1 piece, giving 0.
    /// </summary>
    static int Count(string text, string part) => text.Split(part).Length - 1;

    static HashSet<string> Triggers(Animator a) => a.triggers;

    static Dictionary<string, float> Floats(Animator a) => a.floats;

    // ---------- layouts ----------

    [Fact]
    public void ShapeLayout_PlacesTowerHeapAndPlaneOnValidate()
    {
        var info = new Bhv3DShapeLayout.TowerInfo { bottomCount = 4, bottomRadius = 2, offsetCount = 2, offsetRadius = 0.5f };
        // Each call makes a new layout with six fresh children. All three shapes share the same
        // info.
        Transform Lay(Bhv3DShapeLayout.Shape s) => Make<Bhv3DShapeLayout>(l =>
        {
            l.shape = s;
            l.towerInfo = info;
            l.cellSize = Vector3.one;
            Kids(l, 6);
        }).transform;

        // 6 children, bottom 4, step 2: a layer of 4 and a layer of 2 one cell higher (or deeper).
        var tower = Lay(Bhv3DShapeLayout.Shape.Tower);
        Near(new Vector3(2, 0, 0), tower.GetChild(0).localPosition);
        Near(new Vector3(0, 0, 2), tower.GetChild(1).localPosition);
        // The upper layer's radius is bottomRadius minus offsetRadius, 2 − 0.5 = 1.5, and its two
        // children sit opposite each other on x.
        Near(new Vector3(1.5f, 1, 0), tower.GetChild(4).localPosition);
        Near(new Vector3(-1.5f, 1, 0), tower.GetChild(5).localPosition);
        var heap = Lay(Bhv3DShapeLayout.Shape.Heap);
        // Heap rows are centred on x. The bottom row of 4 runs from -0.75 to 0.75, and the row
        // above ends at 0.375 one cell up.
        Near(new Vector3(-0.75f, 0, 0), heap.GetChild(0).localPosition);
        Near(new Vector3(0.75f, 0, 0), heap.GetChild(3).localPosition);
        Near(new Vector3(0.375f, 1, 0), heap.GetChild(5).localPosition);
        var plane = Lay(Bhv3DShapeLayout.Shape.Plane);
        // Plane lays the same two rows flat: the x values match Heap's, and the rows sit at z -0.5
        // and 0.5 instead of y 0 and 1.
        Near(new Vector3(-0.75f, 0, -0.5f), plane.GetChild(0).localPosition);
        Near(new Vector3(0.375f, 0, 0.5f), plane.GetChild(5).localPosition);
    }

    [Fact]
    public void HexLayout_LaysOutChildrenOnValidateAndHidesExtras()
    {
        var hex = Make<BhvHexLayout>(h => Kids(h, 8)).transform;

        // boardRadius 2 gives the centre and one ring of 6; the 8th child is hidden.
        Near(Vector3.zero, hex.GetChild(0).localPosition);
        Near(new Vector3(0, 0, 1), hex.GetChild(1).localPosition);
        // Indices 0 to 6 fill the centre and the ring of six, so child 6 is the last one shown.
        Assert.True(hex.GetChild(6).gameObject.activeSelf);
        Assert.False(hex.GetChild(7).gameObject.activeSelf);
    }

    [Fact]
    public void CircleAndLineLayout_PlaceChildren()
    {
        var circle = Make<BhvCircleLayout>(l =>
        {
            l.radius = 2;
            l.lookAtToPivot = true;
            Kids(l, 4);
        }).transform;
        circle.position = new Vector3(1, 0, 0);
        Host.Frame();
        // Four children are 90° apart starting at +z. Child 0 is the centre (1,0,0) plus (0,0,2),
        // and child 1 is (1,0,0) plus (2,0,0).
        Near(new Vector3(1, 0, 2), circle.GetChild(0).position);
        Near(new Vector3(3, 0, 0), circle.GetChild(1).position);
        // With lookAtToPivot, child 0's up axis points from (1,0,2) back to the centre, along -z.
        Near(new Vector3(0, 0, -1), circle.GetChild(0).up);

        var line = Make<BhvLineLayout>(l => Kids(l, 4));
        line.transform.position = new Vector3(10, 0, 0);
        // No frame runs after these sets, so the test expects the count setter to re-lay the
        // children at once.
        line.count = 3;
        // Three children one unit apart, centred on the line's position: 9, 10 and 11 on x, with
        // the fourth hidden.
        Near(new Vector3(9, 0, 0), line.transform.GetChild(0).position);
        Near(new Vector3(11, 0, 0), line.transform.GetChild(2).position);
        Assert.False(line.transform.GetChild(3).gameObject.activeSelf);
        // count is capped at the number of children: 9 reads back as 4, and the fourth child shows
        // again.
        line.count = 9;
        Assert.Equal(4, line.count);
        Assert.True(line.transform.GetChild(3).gameObject.activeSelf);
    }

    // ---------- motion ----------

    [Fact]
    public void AngleClamp_HoldsLocalAnglesInRange()
    {
        var c = Make<BhvAngleClamp>(a => a.clampData = new[]
        {
            new BhvAngleClamp.ClampData { axis = BhvAngleClamp.ClampAxis.Y, clampStart = -30, clampEnd = 30 },
            new BhvAngleClamp.ClampData { axis = BhvAngleClamp.ClampAxis.Z, clampStart = -10, clampEnd = 10 },
        });
        c.transform.localEulerAngles = new Vector3(0, 90, 340);
        Host.Frame();
        // Y 90 is cut to 30. Z 340 is read as -20, cut to -10 and shown as 350, so angles past 180
        // count as negative.
        Near(new Vector3(0, 30, 350), c.transform.localEulerAngles, 0.05f);
        c.clampData[1].enable = false; // a switched-off entry clamps nothing
        c.transform.localEulerAngles = new Vector3(0, 0, 340);
        Host.Frame();
        Near(new Vector3(0, 0, 340), c.transform.localEulerAngles, 0.05f);
    }

    [Fact]
    public void Bullet_AcceleratesForwardAndFalls()
    {
        var b = Make<BhvBullet>();
        // If the speed rises by 1/60 before each step, the 60 steps are (1 + k/60)/60 for k =
        // 1..60. They sum to 90.5/60 ≈ 1.5083 rather than the 1.5 of a smooth rise.
        Frames(60);
        // speed 1 -> 2 over the second: about 1.508 forward; gravity 9.8 per second down.
        Near(new Vector3(0, -9.8f, 1.5083f), b.transform.position);
    }

    [Fact]
    public void CameraFollow_EasesBehindTheTarget()
    {
        var target = new GameObject("target").transform;
        target.position = new Vector3(10, 0, 0);
        target.eulerAngles = new Vector3(0, 90, 0);
        var cam = Make<BhvCameraFollow>(f => { f.followTarget = target; f.pinOffset = new Vector3(0, 0, -5); });
        Host.Frame();
        Assert.Equal(new Vector3(0, 0, -5), cam.pinOffset); // followAtStart keeps the inspector offset

        // The offset turns with the target's yaw: 5 behind a target facing +x is -5 on x.
        cam.Follow(target, new Vector3(0, 0, -5));
        // ForceSetPostion jumps to the offset point at once, so the next check needs no easing
        // time.
        cam.ForceSetPostion();
        Near(new Vector3(5, 0, 0), cam.transform.position);
        target.position = new Vector3(20, 0, 0);
        Host.Wait(4);
        // Four seconds of easing bring the camera within 0.05 of 20 − 5 = 15, and it faces the
        // target's yaw of 90.
        Near(new Vector3(15, 0, 0), cam.transform.position, 0.05f);
        Assert.InRange(cam.transform.eulerAngles.y, 89.5f, 90.5f);
        cam.UnFollow();
        target.position = Vector3.zero;
        Host.Wait(1);
        // After UnFollow the camera keeps its last position, even though the target jumped to the
        // origin.
        Near(new Vector3(15, 0, 0), cam.transform.position, 0.05f);
    }

    [Fact]
    public void MoveTo_ArrivesAndFiresOnFinishEvents()
    {
        int done = 0;
        var m = Make<BhvMoveTo>(x =>
        {
            x.speed = 2;
            x.speedMax = 2;
            x.OnFinishEvents.AddListener(() => done++);
        });
        m.MoveTo(new Vector3(1.000003f, 0, 0)); // the last step leaves a gap of 3e-6: the facing stays
        Host.Wait(0.25f);
        // At 2 units per second, a quarter second covers 0.5 of the 1.000003 distance, and the
        // finish event has not fired yet.
        Near(new Vector3(0.5f, 0, 0), m.transform.position, 0.05f);
        Assert.Equal(0, done);
        Host.Wait(0.5f);
        Near(new Vector3(1, 0, 0), m.transform.position);
        Near(new Vector3(1, 0, 0), m.transform.forward);
        Assert.Equal(1, done);

        var goal = new GameObject("goal");
        goal.transform.position = new Vector3(1, 0, 2);
        m.MoveToObject(goal);
        // From (1,0,0) the goal is 2 units away along z, one second at speed 2. The 1.5 s wait
        // leaves a margin, and the same OnFinishEvents fire a second time.
        Host.Wait(1.5f);
        Near(goal.transform.position, m.transform.position);
        Assert.Equal(2, done);
    }

    [Fact]
    public void PinRotateAndRotateAround_FollowSpinAndOrbit()
    {
        var target = new GameObject("target").transform;
        target.position = new Vector3(3, 4, 5);
        var pin = Make<BhvPin>(p => p.target = target);
        var spin = Make<BhvRotate>(r => r.angle = new Vector3(0, 90, 0));
        var orbit = Make<BhvRotateAround>(r =>
        {
            r.pivot = target;
            r.rotateAxis = Vector3.up;
            r.speed = 90;
            r.transform.position = new Vector3(4, 4, 5);
        });
        Frames(60);
        Near(target.position, pin.transform.position);
        // BhvRotate.angle is applied as degrees per second: 60 frames of (0,90,0) give a yaw of
        // 90.
        Near(new Vector3(0, 90, 0), spin.transform.eulerAngles, 0.1f);
        // The offset (1,0,0) from the pivot, turned 90° about up in one second, becomes (0,0,-1),
        // which puts the orbiter at (3,4,4).
        Near(new Vector3(3, 4, 4), orbit.transform.position);

        pin.UnPin();
        target.position = Vector3.zero;
        Host.Frame();
        // After UnPin the object stays at the target's last position (3,4,5) instead of following
        // it to the origin.
        Near(new Vector3(3, 4, 5), pin.transform.position);
    }

    [Fact]
    public void Shake_JittersWithinIntensityThenStops()
    {
        var s = Make<BhvShake>();
        var origin = new Vector3(1, 2, 3);
        s.transform.localPosition = origin;
        s.Shake();
        Host.Frame();
        var d = s.transform.localPosition - origin;
        Assert.True(d.magnitude > 0);
        // The first jitter is bounded by 0.05 on each axis separately, not by its length.
        Assert.True(Math.Abs(d.x) <= 0.05f && Math.Abs(d.y) <= 0.05f && Math.Abs(d.z) <= 0.05f, d.ToString());

        Host.Wait(0.6f);
        var end = s.transform.localPosition;
        Host.Wait(0.2f);
        // These are exact Equals comparisons: the shake must end exactly at origin, not merely
        // near it, and then hold still.
        Assert.Equal(end, s.transform.localPosition);
        Assert.Equal(origin, end);
        s.decayMode = true; s.shakeTime = 5; // the decay ends this shake before its time does
        s.Shake();
        Host.Wait(3.5f);
        Assert.Equal(origin, s.transform.localPosition);
        s.decayMode = false; s.shakeTime = 0.5f;
        s.Shake(2); // the given time, not shakeTime
        Host.Wait(1);
        Assert.NotEqual(origin, s.transform.localPosition);
    }

    [Fact]
    public void Sine_WavesPositionAndKeepsOutsideMoves()
    {
        var s = Make<BhvSine>(x =>
        {
            x.movement = BhvSine.Movement.vertical;
            x.period = 1;
            x.magnitude = 2;
            x.transform.localPosition = new Vector3(0, 1, 0);
        });
        Frames(15); // a quarter period: the sine peak
        Near(new Vector3(0, 3, 0), s.transform.localPosition);

        // The wave offset at the peak is +2, so moving to 13 gives a baseline of 13 − 2 = 11 that
        // the wave keeps using.
        s.transform.localPosition = new Vector3(0, 13, 0);
        Frames(30); // three quarters: the trough, around the moved baseline 11
        Near(new Vector3(0, 9, 0), s.transform.localPosition);
    }

    [Fact]
    public void MaterialSineColor_LerpsTowardTargetColor()
    {
        var s = Make<MaterialSineColor>(); // RequireComponent adds the MeshRenderer
        Frames(60); // a quarter of the 4 s period: the sine peak, full target colour
        var c = s.GetComponent<MeshRenderer>().material.color;
        Assert.True(c.r > 0.99f && c.g < 0.01f && c.b < 0.01f, c.ToString());
    }

    [Fact]
    public void UVLooper_ScrollsTextureOffset()
    {
        var uv = Make<UVLooper>(x =>
        {
            x.gameObject.AddComponent<MeshRenderer>();
            x.uvSpeed = new Vector2(1, 0.5f);
        });
        Frames(60);
        // mainTextureOffset is a Vector2 that widens to Vector3 with z 0 for Near. One second at
        // (1, 0.5) per second reads as (1, 0.5), with no wrap back to 0.
        Near(new Vector3(1, 0.5f, 0), uv.GetComponent<Renderer>().material.mainTextureOffset);
    }

    [Fact]
    public void CameraSurround_DragTurnsZoomsAndMiddleButtonResets()
    {
        var rig = Make<CameraSurround>(x => new GameObject("cam", typeof(Camera)).transform.SetParent(x.transform));
        var cam = rig.GetComponentInChildren<Camera>();

        // Drag 50 px right, 20 px down: yaw +10, pitch +4 (within 0..7.3).
        Host.Hold(500, 500);
        // Both angles turn at 0.2° per pixel: 50 × 0.2 = 10 of yaw and 20 × 0.2 = 4 of pitch.
        Host.Hold(550, 480);
        Host.Release();
        Host.Wait(2);
        Near(new Vector3(4, 10, 0), rig.transform.eulerAngles, 0.05f);

        rig.SetCameraState(new Vector3(5, 30, 0), 2);
        Host.Wait(2);
        Near(new Vector3(5, 30, 0), rig.transform.eulerAngles, 0.05f);
        // Zoom 2 doubles the field of view from the 60 it returns to on reset, giving 120, and the
        // orthographic size reads 10.
        Assert.InRange(cam.fieldOfView, 119.9f, 120.1f);
        Assert.InRange(cam.orthographicSize, 9.99f, 10.01f);

        Host.Hold(10, 10, 2);
        Host.Release();
        Host.Wait(2);
        Near(Vector3.zero, rig.transform.eulerAngles, 0.05f);
        Assert.InRange(cam.fieldOfView, 59.9f, 60.1f);
        Input.axes["Mouse ScrollWheel"] = -1; // zoom stops at 0.1, the view never collapses
        Host.Wait(2);
        // Zoom floored at 0.1 gives 60 × 0.1 = 6 degrees.
        Assert.InRange(cam.fieldOfView, 5.9f, 6.1f);
    }

    // ---------- timers, pools, state ----------

    [Fact]
    public void LifeTime_EndsByDestroyOrHide()
    {
        int ended = 0;
        var gone = Make<BhvLifeTime>(l =>
        {
            // Set reaches lifeTimeMax by reflection, so this works whether or not the field is
            // public.
            Set(l, "lifeTimeMax", 0.5f);
            l.onLifeTimeEnd.AddListener(() => ended++);
        });
        var hidden = Make<BhvLifeTime>(l =>
        {
            Set(l, "lifeTimeMax", 0.5f);
            // The second object gets no listener, so ended counts only the first one.
            l.destoryMode = BhvLifeTime.DestoryMode.Hide;
        });
        Host.Wait(0.4f);
        Assert.True(gone != null && hidden.gameObject.activeSelf);
        Assert.Equal(0, ended);
        Host.Wait(0.2f);
        Assert.Equal(1, ended);
        // gone == null uses UnityEngine.Object's equality, which is true for a destroyed object
        // even though the C# reference is still set.
        Assert.True(gone == null);
        Assert.True(hidden != null);
        Assert.False(hidden.gameObject.activeSelf);
    }

    [Fact]
    public void Timer_FiresPerLoopAndDelayedStart()
    {
        int fired = 0;
        var t = Make<BhvTimer>(x =>
        {
            x.targetTime = 0.5f;
            x.targetLoop = 2;
            x.OnTimeEvents.AddListener(() => fired++);
        });
        Host.Wait(0.55f);
        Assert.Equal(1, fired);
        Host.Wait(1f);
        Assert.Equal(2, fired);
        // Two loops of 0.5 s end at 1.0 s. By 1.55 s there have been exactly two events and the
        // timer has stopped.
        Assert.False(t.isRunning);

        t.DelayStartTimer(1f, 0.25f); // held for 1 s, then one 0.25 s interval
        Host.Wait(0.9f);
        Assert.Equal(2, fired);
        Host.Wait(0.5f);
        // The event comes at 1 + 0.25 = 1.25 s after the call, inside the total wait of 1.4 s, and
        // only once.
        Assert.Equal(3, fired);
        Assert.False(t.isRunning);
    }

    [Fact]
    public void EasyPool_GetsPutsRecyclesAndTakesBackStoppedParticles()
    {
        var pool = Make<BhvEasyPool>(p =>
        {
            p.initCacheSize = 2;
            new GameObject("tpl", typeof(H5Probe)).transform.SetParent(p.transform);
        });
        // Awake hid the template and put two copies in the pool.
        Assert.False(pool.cloneObject.activeSelf);
        // Three children are the hidden template plus the two cached copies.
        Assert.Equal(3, pool.transform.childCount);
        Assert.Equal(2, pool.stack.Count);

        pool.cloneObject.transform.localScale = new Vector3(2, 2, 2);
        var a = pool.Get();
        Assert.True(a.activeSelf);
        // This copy was made before the template was scaled, so Get is expected to copy the
        // template's current scale onto it.
        Near(new Vector3(2, 2, 2), a.transform.localScale);
        // A pre-made copy logs put when it is cached at Awake and get when it is handed out.
        Assert.Equal(new[] { "put", "get" }, a.GetComponent<H5Probe>().log);
        var b = pool.Get();
        var c = pool.Get(); // pool empty: a new copy
        Assert.Equal(4, pool.transform.childCount);
        Assert.Same(pool.transform, c.transform.parent);

        pool.Put(a);
        // After three Gets the stack is empty. Putting a twice leaves a single entry, so the same
        // object is not stacked twice.
        pool.Put(a);
        Assert.False(a.activeSelf);
        Assert.Single(pool.stack);
        Assert.Equal("put", a.GetComponent<H5Probe>().log.Last());
        pool.Put(b, 0.5f);
        Host.Wait(0.3f);
        Assert.True(b.activeSelf);
        Host.Wait(0.3f);
        Assert.False(b.activeSelf);
        pool.PutAll();
        Assert.False(c.activeSelf);
        // a, b and c are all back, giving three entries with none duplicated.
        Assert.Equal(3, pool.stack.Count);

        var fx = new GameObject("fx");
        fx.SetActive(false);
        var ps = fx.AddComponent<ParticleSystem>();
        fx.AddComponent<BhvParticlesCtrl>();
        fx.transform.SetParent(pool.transform);
        fx.SetActive(true);
        Assert.False(ps.main.loop);
        // Stopping the system is enough to return it: the object goes inactive and onto the pool's
        // stack without any Put call.
        ps.Stop();
        Assert.False(fx.activeSelf);
        Assert.Contains(fx, pool.stack);
        Assert.Same(fx, pool.Get()); // plays again, and a non-looping system ends after 5 s
        Host.Wait(4.9f);
        Assert.True(fx.activeSelf);
        Host.Wait(0.2f);
        Assert.False(fx.activeSelf);
    }

    [Fact]
    public void PoolManager_GrowsPoolsAndTakesObjectsBack()
    {
        var prefab = new GameObject("bolt");
        prefab.SetActive(false);
        var pm = PoolManager.Instance;
        Assert.Same(pm, PoolManager.Instance);
        Assert.Equal("[PoolManager]", pm.name);

        pm.InitPool(prefab, 2);
        Assert.Equal(2, pm.transform.childCount);
        var a = pm.GetFromPool("bolt");
        var b = pm.GetFromPool("bolt", false);
        Assert.True(a.activeSelf);
        Assert.False(b.activeSelf);
        Assert.Equal("bolt", a.GetComponent<PoolObject>().poolName);
        pm.GetFromPool("bolt"); // empty: DOUBLE adds as many as were made
        // Both copies from InitPool are out, so the pool adds as many again: 2 + 2 = 4 children.
        Assert.Equal(4, pm.transform.childCount);

        a.transform.SetParent(null);
        pm.PutToPool(a.transform);
        Assert.False(a.activeSelf);
        Assert.Same(pm.transform, a.transform.parent);
        // One of the four copies was never handed out, yet a comes back, so the object put most
        // recently is the first one out.
        Assert.Same(a, pm.GetFromPool("bolt"));
        // stray was never pooled and has no PoolObject; the test only expects PutToPool not to
        // throw.
        pm.PutToPool(new GameObject("stray"));
        Assert.Null(pm.GetFromPool("nothing"));
        // A name with no pool gives null rather than throwing, even with the extra arguments.
        Assert.Null(pm.GetFromPool("prefabs/none", true, 3));
    }

    [Fact]
    public void FSM_SendsEnterUpdateExitByStateName()
    {
        var fsm = Make<BhvFSM>();
        var log = fsm.gameObject.AddComponent<H5Probe>().log;
        fsm.AddStates(new[] { "idle", "jump" });
        // idle is added a second time. The log below holds one idle update for the frame, so no
        // duplicate state answers.
        fsm.AddState("idle");
        Assert.Equal("idle", fsm.currentState);
        Host.Frame();
        fsm.ChangeState("jump");
        Assert.Equal("idle", fsm.preState);
        fsm.ChangeState("fly"); // not in the list: warned, nothing changes
        Assert.Equal("jump", fsm.currentState);
        Assert.Equal(0f, fsm.duration);
        fsm.paused = true;
        Host.Frame();
        fsm.paused = false;
        Host.Frame();
        // One unpaused frame adds 1/60 ≈ 0.0167 s; the paused frame before it added nothing.
        Assert.InRange(fsm.duration, 0.016f, 0.017f);
        fsm.RemoveAllState();
        Assert.Null(fsm.currentState);
        Host.Frame();
        // No idle+ appears: becoming the first current state sends no Enter message. ChangeState
        // sends Exit then Enter, the paused frame adds no jump~, and the frame after
        // RemoveAllState adds nothing.
        Assert.Equal(new[] { "idle~", "idle-", "jump+", "jump~", "jump-" }, log);
    }

    [Fact]
    public void StateMachineBehaviours_PassMessagesClearTriggersAndRollValues()
    {
        var owner = new GameObject("owner");
        var log = owner.AddComponent<H5Probe>().log;
        var anim = new GameObject("anim").AddComponent<Animator>();
        // The probe sits on the parent, so the messages below reach it only by going up from the
        // animator's object.
        anim.transform.SetParent(owner.transform);
        var looping = new AnimatorStateInfo(0.5f, true);

        var pass = ScriptableObject.CreateInstance<FSMMessagePass>();
        pass.StateName = "jump";
        pass.update = true;
        pass.exit = true;
        pass.OnStateEnter(anim, looping, 0);
        pass.OnStateUpdate(anim, looping, 0);
        pass.OnStateExit(anim, looping, 0);
        Assert.Equal(new[] { "jump+", "jump~", "jump-" }, log);

        var clear = ScriptableObject.CreateInstance<FSMClearSignals>();
        Set(clear, "ClearEnter", new[] { "a" });
        Set(clear, "ClearExit", new[] { "b" });
        anim.SetTrigger("a");
        anim.SetTrigger("b");
        anim.SetTrigger("c");
        // Enter resets only the triggers in ClearEnter and exit only those in ClearExit. c is in
        // neither list and survives both.
        clear.OnStateEnter(anim, looping, 0);
        Assert.Equal(new[] { "b", "c" }, Triggers(anim).OrderBy(s => s));
        clear.OnStateExit(anim, looping, 0);
        Assert.Equal(new[] { "c" }, Triggers(anim));

        var rnd = ScriptableObject.CreateInstance<FSMRandomValue>();
        rnd.floatKey = "r";
        rnd.minValue = 5;
        rnd.maxValue = 6;
        rnd.OnStateEnter(anim, looping, 0);
        rnd.OnStateUpdate(anim, new AnimatorStateInfo(0.05f, true), 0);
        Assert.False(Floats(anim).ContainsKey("r")); // looping: nothing until a cycle has passed
        rnd.OnStateUpdate(anim, new AnimatorStateInfo(2.05f, true), 0);
        Assert.InRange(Floats(anim)["r"], 5f, 6f);
        rnd.floatKey = "once";
        // A non-looping state gets its value at enter, without waiting for an update.
        rnd.OnStateEnter(anim, new AnimatorStateInfo(0, false), 0);
        Assert.InRange(Floats(anim)["once"], 5f, 6f);
    }

    [Fact]
    public void SpriteAndTextureIndex_ShowTheClampedEntry()
    {
        Sprite a = new Sprite { name = "a" }, b = new Sprite { name = "b" };
        var si = Make<BhvSpriteIndex>(x =>
        {
            x.gameObject.AddComponent<SpriteRenderer>();
            x.sprites = new[] { a, b, null };
        });
        var sr = si.GetComponent<SpriteRenderer>();
        si.index = 1;
        Assert.Same(b, sr.sprite);
        // Indexes clamp into 0..2: 7 reads back as 2, where the array holds null, so the
        // renderer's sprite is cleared. Below, -3 clamps to 0.
        si.index = 7;
        Assert.Equal(2, si.index);
        Assert.Null(sr.sprite);
        si.index = -3;
        Assert.Same(a, sr.sprite);

        Texture t0 = new Texture(), t1 = new Texture();
        var ti = Make<BhvTextureIndex>(x =>
        {
            x.gameObject.AddComponent<MeshRenderer>();
            x.textures = new[] { t0, t1 };
        });
        ti.index = 5;
        Assert.Equal(1, ti.index);
        // The texture is read from sharedMaterial, the material shared by the renderer's users,
        // not from a per-renderer copy.
        Assert.Same(t1, ti.GetComponent<Renderer>().sharedMaterial.mainTexture);
    }

    // ---------- input and events ----------

    [Fact]
    public void EventForwardAndTriggerListener_ReactToTaps()
    {
        var log = new List<string>();
        var target = new GameObject("target", typeof(Image));
        target.transform.position = new Vector3(100, 100, 0);
        target.GetComponent<RectTransform>().sizeDelta = new Vector2(100, 100);
        var l = EventTriggerListener.Get(target);
        // Get returns the listener already on the object rather than adding a second one, whether
        // it is given the GameObject or its Transform.
        Assert.Same(l, EventTriggerListener.Get(target.transform));
        l.onDown = e => log.Add("down");
        l.onUp = e => log.Add("up");
        l.onClick = e => log.Add("click");
        Host.Tap(100, 100);
        Assert.Equal(new[] { "down", "up", "click" }, log);

        var area = new GameObject("area", typeof(Image), typeof(EventForward));
        area.transform.position = new Vector3(500, 500, 0);
        area.GetComponent<RectTransform>().sizeDelta = new Vector2(200, 200);
        var fwd = area.GetComponent<EventForward>();
        fwd.target = target;
        fwd.SuccessAction = () => log.Add("ok");
        fwd.OnAreaClick.AddListener(() => log.Add("area"));
        log.Clear();
        Host.Tap(500, 500);
        // Tapping the area forwards a click to target, which logs click, then SuccessAction runs,
        // then OnAreaClick. No down or up reaches target.
        Assert.Equal(new[] { "click", "ok", "area" }, log);
    }

    [Fact]
    public void PhoneVibrate_FiresOnASharpRiseOfAcceleration()
    {
        int shakes = 0;
        Make<InputPhoneVibrate>(x => x.OnPhoneVibrate.AddListener(() => shakes++));
        // No host command tilts the device: set the stand-in's input value directly.
        Host.Frame();
        // The value rises from zero to 1.5 on x between two frames.
        Input.accelerationValue = new Vector3(1.5f, 0, 0);
        Host.Frame();
        // Holding the value for a second frame does not fire again, and the drop back to zero adds
        // nothing, so the rise gives one event.
        Host.Frame();
        Input.accelerationValue = Vector3.zero;
        Host.Frame();
        Assert.Equal(1, shakes);
    }

    [Fact]
    public void DragRaycast_IconFollowsDragAndSnapsBack()
    {
        new GameObject("cam", typeof(Camera));
        var drag = Make<UIDragRaycast>(x =>
        {
            x.offset = new Vector2(0, 50);
            x.emitTags.Add("red");
        });
        var icon = drag.mIcon.transform;
        Assert.Same(drag.transform, icon.parent);

        var data = new PointerEventData(EventSystem.current) { position = new Vector2(100, 200) };
        drag.OnBeginDrag(data);
        drag.OnDrag(data);
        Assert.True(drag.isDragging);
        // The icon follows the pointer plus offset: (100,200) + (0,50) = (100,250).
        Near(new Vector3(100, 250, 0), icon.position);
        Host.Frame(); // casts while dragging; the world has no colliders
        drag.OnEndDrag(data);
        Assert.False(drag.isDragging);
        Near(Vector3.zero, icon.localPosition);

        // A hit reaches the manager, and a receiver whose tag the emitter sends.
        var manager = new GameObject("manager").AddComponent<DragRaycastManager>();
        // emitTags holds only "red", so of the two receivers only red's tag is sent.
        var red = new GameObject("red").AddComponent<Receiver>();
        red.receiveTag = "red";
        var blue = new GameObject("blue").AddComponent<Receiver>();
        blue.receiveTag = "blue";
        drag.OnRaycastHit(new RaycastHit(Vector3.one, red.transform));
        drag.OnRaycastHit(new RaycastHit(Vector3.one, blue.transform));
        Assert.Equal(1, red.hits);
        Assert.Equal(0, blue.hits);
        // The manager records every hit, including the one on a receiver whose tag is not emitted,
        // so the last one it saw is blue.
        Assert.Same(blue.transform, manager.lastHit.transform);
    }

    /// <summary>
    /// Counts raycast hits and answers with the tag it was given, which is empty by default.
    /// </summary>
    public class Receiver : MonoBehaviour, IDragRaycastReceiver
    {
        public string receiveTag = "";
        public int hits;

        public string GetReceiveTag() => receiveTag;

        public void OnHitRayCast(RaycastHit hit) => hits++;
    }

    [Fact]
    public void QuickGlobalEventAndListener_RespondWhileEnabled()
    {
        int hits = 0, heard = 0;
        var q = Make<BhvQuickGlobalEvent>(x =>
        {
            x.eventTag = "h5";
            var ev = new UnityEvent();
            ev.AddListener(() => hits++);
            x.msgHandles = new[] { new BhvQuickGlobalEvent.MsgHandle { message = "hit", events = ev } };
        });
        BhvQuickGlobalEvent.Emit("hit", "h5");
        BhvQuickGlobalEvent.Emit("hit");
        BhvQuickGlobalEvent.Emit("miss", "h5");
        q.enabled = false;
        BhvQuickGlobalEvent.Emit("hit", "h5");
        // Only the first Emit counts. The untagged emit, the unhandled message and the emit while
        // disabled all leave hits unchanged.
        Assert.Equal(1, hits);

        var gl = Make<GlobalEventListener>(x =>
        {
            Set(x, "EVENT_NAME", "h5-global");
            x.events.AddListener(() => heard++);
        });
        GlobalEvent.Dispatcher("h5-global");
        // The whole object is deactivated, not just the component, and the second dispatch goes
        // unheard.
        gl.gameObject.SetActive(false);
        GlobalEvent.Dispatcher("h5-global");
        Assert.Equal(1, heard);
    }

    [Fact]
    public void FPSWatcher_SetsFrameRateAndMeasuresFps()
    {
        Make<FPSWatcher>(f =>
        {
            f.SetTargetFrameRate = true;
            f.targetFrameRate = 30;
        });
        Assert.Equal(30, Application.targetFrameRate);
        Host.Wait(1.2f);
        // The measured rate stays near 60 although the target was set to 30, so the host does not
        // throttle its frames.
        Assert.InRange(FPSWatcher.f_Fps, 59f, 61f);
    }

    // ---------- tweens ----------

    [Fact]
    public void PresetTweenAndButtonTween_PunchFadeAndWave()
    {
        var btn = new GameObject("btn", typeof(Image), typeof(UIButtonTween)); // RequireComponent adds the Button
        btn.transform.localScale = Vector3.one * 0.8f;
        Host.Frame();
        Assert.True(Host.Click("btn"));
        float punch = 0;
        for (int i = 0; i < 30; i++)
        {
            Host.Frame();
            // Tracks the largest distance from the rest scale 0.8 over half a second. The punch
            // must exceed 0.02 and end back at 0.8.
            punch = Math.Max(punch, (btn.transform.localScale - Vector3.one * 0.8f).magnitude);
        }
        Assert.True(punch > 0.02f);
        Near(Vector3.one * 0.8f, btn.transform.localScale);

        var fade = Make<PresetTween>(x =>
        {
            x.gameObject.AddComponent<Image>();
            x.type = PresetTween.TweenType.FadeInOut;
            x.power = 0.3f;
        });
        var img = fade.GetComponent<Image>();
        Host.Frame();
        fade.RunTween();
        float low = 1;
        for (int i = 0; i < 30; i++)
        {
            Host.Frame();
            low = Math.Min(low, img.color.a);
        }
        // With power 0.3, alpha dips to about 1 − 0.3 = 0.7 and is back to 1 within 30 frames.
        Assert.InRange(low, 0.69f, 0.72f);
        Assert.InRange(img.color.a, 0.99f, 1f);

        var wave = Make<PresetTween>(x =>
        {
            x.gameObject.AddComponent<Image>();
            x.type = PresetTween.TweenType.FadeWave;
        });
        Host.Frame();
        wave.RunTween();
        Host.Wait(0.5f);
        // Half a second of FadeWave ends at double scale and fully transparent.
        Near(new Vector3(2, 2, 2), wave.transform.localScale);
        Assert.InRange(wave.GetComponent<Image>().color.a, 0f, 0.01f);
    }

    // ---------- singletons, devices, audio ----------

    [Fact]
    public void Singletons_OneInstanceKeptOrDroppedOnSceneLoad()
    {
        var single = H5Single.Instance;
        var scene = H5Scene.Instance;
        Assert.Same(single, H5Single.Instance);
        Assert.Equal("[H5Single]", single.name);
        Assert.Equal("[H5Scene]", scene.name);

        Host.RegisterScene("h5-empty", 7, () => { });
        SceneManager.LoadScene("h5-empty");
        Host.Frame();
        Assert.True(single != null);
        // H5Scene's instance went with the old scene, while H5Single's was kept. Asking again
        // makes a fresh H5Scene.
        Assert.True(scene == null);
        Assert.True(H5Scene.Instance != null);

        Object.Destroy(single.gameObject);
        Host.Frame();
        // Once the kept object is destroyed, Instance makes a new one instead of returning the
        // dead reference.
        Assert.NotSame(single, H5Single.Instance);

        var cfg = H5Config.Instance; // no Resources/config/H5Config: a default instance
        Assert.Equal(7, cfg.level);
        Assert.Same(cfg, H5Config.Instance);
        // Destroy drops the cached instance, so the next Instance call makes a new one.
        H5Config.Destroy();
        Assert.NotSame(cfg, H5Config.Instance);
    }

    [Fact]
    public void VibrationController_PulsesUnlessSwitchedOff()
    {
        var vc = VibrationController.Instance;
        Assert.True(vc.canVibrate);
        // The switch is stored in PlayerPrefs as 1 for on, and -1 here would mean the key was
        // never written.
        Assert.Equal(1, PlayerPrefs.GetInt("_ctrl_vibrate", -1));
        Assert.Contains("LightImpact", Out(vc.Impact));

        Assert.DoesNotContain("LightImpact", Out(() =>
        {
            vc.DelayImpact(0.2f);
            Host.Wait(0.1f);
        }));
        Assert.Contains("LightImpact", Out(() => Host.Wait(0.2f)));
        // 0.3 / 0.1 gives three intervals. The range allows one more pulse for where the ends fall
        // on 1/60 s frames.
        Assert.InRange(Count(Out(() =>
        {
            vc.ImpactSustain(0.1f, 0.3f);
            Host.Wait(0.5f);
        }), "LightImpact"), 3, 4);

        vc.SetVibrate(false);
        Assert.Equal(0, PlayerPrefs.GetInt("_ctrl_vibrate", -1));
        // The check looks for any haptic line, not only LightImpact, so the Haptic(Success) call
        // is covered too.
        Assert.DoesNotContain("Haptic] ", Out(() =>
        {
            vc.Impact();
            vc.Haptic(HapticTypes.Success);
        }));
    }

    [Fact]
    public void AudioManager_PlaysMusicAndSoundsWithTheirSwitches()
    {
        var am = AudioManager.Instance;
        Assert.Contains("play bgm1", Out(() => am.PlayBGM("bgm1")));
        Assert.Equal("bgm1", am.curAudioBGM.clip.name);
        Assert.True(am.curAudioBGM.isPlaying && am.curAudioBGM.loop);
        // Asking for the track that is already playing prints nothing, so the music is not
        // restarted.
        Assert.DoesNotContain("play bgm1", Out(() => am.PlayBGM("bgm1")));
        am.SetMusicOpen(false);
        Assert.True(am.curAudioBGM.mute);
        Assert.Equal(0, PlayerPrefs.GetInt("_can_play_music", 1));
        am.SetMusicOpen(true);
        Assert.False(am.curAudioBGM.mute);

        // once-per-length: click.wav is 0.1 s long
        Assert.Equal(1, Count(Out(() =>
        {
            // Both calls fall inside click's 0.1 s length, so the second is skipped and "play
            // click" is counted once.
            am.Play("click", 1, true);
            am.Play("click", 1, true);
        }), "play click"));
        Assert.True(am.IsPlayingSE());
        Host.Wait(0.2f);
        Assert.False(am.IsPlayingSE());
        Assert.Contains("play click", Out(() => am.Play("click", 1, true)));

        // The delayed sound does not play 0.2 s into its 0.3 s delay, and plays by 0.4 s.
        Assert.DoesNotContain("play coin", Out(() =>
        {
            am.DelayPlay(0.3f, "coin");
            Host.Wait(0.2f);
        }));
        Assert.Contains("play coin", Out(() => Host.Wait(0.2f)));
        Assert.Contains("play win", Out(() => am.PlayAtPoint("win", Vector3.zero)));

        am.StopBGM(true, 0.2f);
        Host.Wait(0.3f);
        Assert.False(am.curAudioBGM.isPlaying);
        am.PlayBGM("bgm1", 0.6f, true, 1); // fades in from silence
        // Exact equality both times: the fade starts at exactly 0 and is expected to land exactly
        // on the requested 0.6.
        Assert.Equal(0f, am.curAudioBGM.volume);
        Host.Wait(1.1f);
        Assert.Equal(0.6f, am.curAudioBGM.volume);

        am.SetSoundOpen(false);
        Assert.Equal(0, PlayerPrefs.GetInt("_can_play_sound", 1));
        // With sound off, nothing is printed for an immediate, a positional or a delayed play,
        // even after a frame has run the delay.
        Assert.DoesNotContain("[Audio]", Out(() =>
        {
            am.Play("click");
            am.PlayAtPoint("win", Vector3.zero);
            am.DelayPlay(0, "coin");
            Host.Frame();
        }));
    }

    [Fact]
    public void UIEffectDemo_SwitchesCanvasTimeAndDialogTriggers()
    {
        var demo = Make<UIEffect_Demo>(x =>
        {
            x.gameObject.AddComponent<Canvas>();
            var mask = x.gameObject.AddComponent<RectMask2D>();
            mask.enabled = false;
            Set(x, "mask", mask);
        });
        Host.Frame();
        // The mask was disabled during setup, and one frame later it is on.
        Assert.True(demo.GetComponent<RectMask2D>().enabled);
        demo.SetTimeScale(0.5f);
        Assert.Equal(0.5f, Time.timeScale);
        demo.SetTimeScale(1);
        demo.SetCanvasOverlay(false);
        Assert.Equal(RenderMode.ScreenSpaceCamera, demo.GetComponent<Canvas>().renderMode);
        demo.SetCanvasOverlay(true);
        Assert.Equal(RenderMode.ScreenSpaceOverlay, demo.GetComponent<Canvas>().renderMode);

        var anim = new GameObject("dialog").AddComponent<Animator>();
        new GameObject("capture", typeof(UIEffectCapturedImage)).transform.SetParent(anim.transform);
        Assert.Contains("captured", Out(() => demo.Open(anim)));
        Assert.Contains("Open", Triggers(anim));
        demo.Close(anim);
        Assert.Contains("captured", Out(() => demo.Capture(anim)));
        // Triggers stay set once raised, so after Open, Close and Capture all three are present.
        Assert.Equal(new[] { "Capture", "Close", "Open" }, Triggers(anim).OrderBy(s => s));

        var dialog = anim.gameObject.AddComponent<UIEffect_Demo_Dialog>();
        Set(dialog, "m_Animator", anim);
        // Close is reset first, so the next check sees the trigger set by dialog.Close and not the
        // one left by demo.Close.
        anim.ResetTrigger("Close");
        dialog.Close();
        Assert.Contains("Close", Triggers(anim));
        Assert.True(dialog.gameObject.activeSelf);
        // Close only raises the trigger. Closed is the call that hides the object, and Open shows
        // it again.
        dialog.Closed();
        Assert.False(dialog.gameObject.activeSelf);
        dialog.Open();
        Assert.True(dialog.gameObject.activeSelf);
    }
}

/// <summary>Records the state messages and pool callbacks it gets.</summary>
public class H5Probe : MonoBehaviour, BhvEasyPool.IPoolRecycle
{
    public List<string> log = new List<string>();

    public void OnRecycleGet() => log.Add("get");
    public void OnRecyclePut() => log.Add("put");
    /// <summary>
    /// These private methods are found by name. The tests expect state "idle" to reach OnIdleEnter,
    /// OnIdleUpdate and OnIdleExit, with the first letter made upper case.
    /// </summary>
    void OnIdleEnter() => log.Add("idle+");
    void OnIdleUpdate() => log.Add("idle~");
    void OnIdleExit() => log.Add("idle-");
    void OnJumpEnter() => log.Add("jump+");
    void OnJumpUpdate() => log.Add("jump~");
    void OnJumpExit() => log.Add("jump-");
}

/// <summary>
/// A minimal subclass that lets the tests check the instance name and that the instance survives a
/// scene load.
/// </summary>
public class H5Single : SingletonMonoBehaviour<H5Single>
{
}

/// <summary>
/// A minimal subclass whose instance the tests expect to be dropped when a scene loads and made
/// again on demand.
/// </summary>
public class H5Scene : SceneMonoBehaviour<H5Scene>
{
}

public class H5Config : SingletonScriptable<H5Config>
{
    /// <summary>
    /// A default instance, made when no config asset loads, reports this 7 in the singleton test.
    /// </summary>
    public int level = 7;
}
