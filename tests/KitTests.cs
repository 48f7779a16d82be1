/*
 * Tests for two kit components built on bare GameObjects: rear_suspensionAmmo, which turns toward
 * a target and scales its spring from a pendulum's rotation, and toMainMenu, which loads
 * BPK_MainMenu on Escape.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class KitTests : SceneTest
{
    [Fact]
    public void SuspensionLooksAtItsTargetAndSpringFollowsThePendulum()
    {
        rear_suspensionAmmo part = new GameObject("RearSuspension").AddComponent<rear_suspensionAmmo>();
        part.target = new GameObject("Target").transform;
        // The target sits at +5 on x from the origin, so facing it is a 90° turn about y: y and w
        // of the rotation are both sqrt(0.5), about 0.707.
        part.target.position = new Vector3(5, 0, 0);
        part.ammoSpring = new GameObject("Spring").transform;
        part.pendulumAngle = new GameObject("Pendulum").transform;
        // w is sqrt(1 - 0.05²), about 0.99875, which keeps the quaternion unit length. For this
        // pendulum the spring's y scale must be 0.25.
        part.pendulumAngle.localRotation = new Quaternion(0.05f, 0, 0, MathF.Sqrt(1 - 0.05f * 0.05f));

        Frames(1);

        Assert.Equal(MathF.Sqrt(0.5f), part.transform.rotation.y, 3);
        Assert.Equal(MathF.Sqrt(0.5f), part.transform.rotation.w, 3);
        Assert.Equal(0.25f, part.ammoSpring.localScale.y, 3);
    }

    [Fact]
    public void EscapeLoadsTheKitMainMenu()
    {
        bool built = false;
        // AddScene registers a builder for the scene, and built shows whether loading ran it.
        EngineHost.AddScene("BPK_MainMenu", () => built = true);
        new GameObject("Back").AddComponent<toMainMenu>();

        // A frame without Escape must not load anything. Only after the key press does the next
        // frame load and activate the menu.
        Frames(1);
        Assert.False(built);
        EngineHost.PressKey(KeyCode.Escape);
        Frames(1);

        Assert.True(built);
        Assert.Equal("BPK_MainMenu", SceneManager.GetActiveScene().name);
    }
}
