/*
 * Tests what ends a run and what follows it: attack prefabs cloned beside the ninja, a fall off
 * the ground, attacks that the controller spawns on its own, and a spinning flying weapon. Each
 * test starts from the fresh scene that GameTest builds, with no attacks, and calls
 * FlatTerrainOnly so that only the hazards it adds can meet the ninja. Time passes only through
 * Engine.Frame and Frames, and the checks read the ninja, Globals and the menu afterwards.
 * Destroyed objects are checked with == null, which the Object stub's operator treats as null.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class DangerTests : GameTest
{
    [Fact]
    public void AnAttackKillsAndTheNextRunStartsFromTheMenuWithTheStarsReached()
    {
        FlatTerrainOnly();
        // With a 0.2 s difficulty interval the multiplier label reaches x3 within the 300-frame
        // limit. Setting the interval to 1000 right after keeps the label at x3 for the rest of
        // the run.
        Scene.GameController.DifficultyInterval = 0.2f;
        Ninja.Invincible = true;
        StartRun();
        FramesUntil(() => Scene.Hud.MultiplierLabel.text == "x3", 300);
        Scene.GameController.DifficultyInterval = 1000;
        // Prefab 1 is cloned 2 units ahead of the ninja. While he is invincible it must leave him
        // alive after 20 frames. The same clone step then kills him once Invincible is off.
        GameObject kuni = Scene.GameController.AttackPrefabs[1].ObjectPrefab;
        Object.Instantiate(kuni).transform.position = Ninja.transform.position + new Vector3(2, 0);
        Engine.Frames(20);
        Assert.True(Ninja.Alive);

        Ninja.Invincible = false;
        Input.Press(KeyCode.Space);
        Engine.Frames(12);
        Object.Instantiate(kuni).transform.position = Ninja.transform.position + new Vector3(2, 0);
        FramesUntil(() => !Ninja.Alive, 20);
        Assert.Equal(Globals.State.DYING, Globals.GameState);
        FramesUntil(() => Globals.GameState == Globals.State.MENU, 200);
        // The run reached x3 before dying, and the menu then shows two stars: the second is gold
        // and the third black.
        Assert.Equal(2, Globals.StarsToDisplay);
        Assert.True(Scene.MainMenu.gameObject.activeSelf);
        Assert.Equal("GoldStar", Scene.MainMenu.SecondStar.sprite.name);
        Assert.Equal("BlackStar", Scene.MainMenu.ThirdStar.sprite.name);
        Assert.True(Ninja.Alive);
        Assert.True(Ninja.transform.position.y > 0);

        Input.Release(KeyCode.Space);
        Engine.Frames(100);
        // The ninja must be grounded before StartGame is called. RunTests shows that StartGame
        // made before he settles leaves the state at MENU.
        Assert.True(Ninja.IsGrounded());
        Scene.MainMenu.StartGame();
        Assert.Equal(Globals.State.PLAYING, Globals.GameState);
        Engine.Frames(5);
        // Prefab 2 is placed 3 ahead and 1 up. With Invincible now false it must kill him within
        // 50 frames of the second run.
        Object.Instantiate(Scene.GameController.AttackPrefabs[2].ObjectPrefab).transform.position = Ninja.transform.position + new Vector3(3, 1);
        FramesUntil(() => !Ninja.Alive, 50);
    }

    [Fact]
    public void AFallIntoAPitKills()
    {
        FlatTerrainOnly();
        StartRun();
        // Moving the ninja to x 500 drops him where the test expects no ground, so the fall alone
        // must kill him.
        Ninja.transform.position = new Vector3(500, 0);
        FramesUntil(() => !Ninja.Alive, 100);
        FramesUntil(() => Globals.GameState == Globals.State.MENU, 100);
        // No multiplier step was waited for in this run, so no stars are shown.
        Assert.Equal(0, Globals.StarsToDisplay);
    }

    [Fact]
    public void AttacksAppearDuringARunMoveAndVanish()
    {
        FlatTerrainOnly();
        Ninja.Invincible = true;
        StartRun();
        GameController controller = Scene.GameController;
        List<PrefabStructure> prefabs = controller.AttackPrefabs;
        controller.AttackInterval = 0.5f;
        // Each pass leaves a single prefab in the list. Index 1 must appear at ShootPosition's x,
        // within 0.5, and move left. Index 2 must appear at DropPosition's x and move down.
        foreach (int index in new[] { 1, 2 })
        {
            controller.AttackPrefabs = new List<PrefabStructure> { prefabs[index] };
            Spawnable attack = null;
            FramesUntil(() => (attack = Find<Spawnable>()) != null, 30);
            EnemyMoveToPosition from = index == 1 ? controller.ShootPosition : controller.DropPosition;
            Assert.Equal(from.transform.position.x, attack.transform.position.x, 0.5);
            Vector3 start = attack.transform.position;
            Engine.Frames(10);
            Assert.True(index == 1 ? attack.transform.position.x < start.x : attack.transform.position.y < start.y);
            // Stopping spawns while this attack dies out means the next pass's Find cannot return
            // a leftover copy. The attack must be gone within 250 frames.
            controller.AttackInterval = 1000;
            FramesUntil(() => attack == null, 250);
            controller.AttackInterval = 0.5f;
        }

        FramesUntil(() => Find<Spawnable>() != null, 30);
        // Switching the state to MENU must remove a live attack within one frame.
        Globals.GameState = Globals.State.MENU;
        Engine.Frame();
        Assert.Null(Find<Spawnable>());
    }

    [Fact]
    public void AttacksSpawnClearOfGround()
    {
        FlatTerrainOnly();
        Ninja.Invincible = true;
        StartRun();
        GameController controller = Scene.GameController;
        List<PrefabStructure> prefabs = controller.AttackPrefabs;
        // An interval of one frame's time makes an attack spawn almost at once, which is why the
        // waits below allow only 5 frames.
        controller.AttackInterval = Time.deltaTime;
        Vector3 shootPosition = controller.ShootPosition.transform.position;
        // This 1 by 1 box is centred at the shoot height, so its top is at shootPosition.y + 0.5.
        // Prefab 0 must spawn above that top.
        Box("Ground", shootPosition + new Vector3(-2, 0), 1, 1);
        controller.AttackPrefabs = new List<PrefabStructure> { prefabs[0] };
        Spawnable attack = null;
        FramesUntil(() => (attack = Find<Spawnable>()) != null, 5);
        Assert.True(attack.transform.position.y > shootPosition.y + 0.5f);

        controller.AttackInterval = 1000;
        // The frame after Destroy lets the removal take effect, so the next Find sees only the
        // newly spawned attack.
        Object.Destroy(attack.gameObject);
        Engine.Frame();
        Vector3 between = (Ninja.transform.position + controller.DropPosition.transform.position) / 2;
        // This box is 0.5 high, so its bottom is at between.y - 0.25. The drop attack must spawn
        // at or above the ninja's height and at or below that bottom.
        Box("Ground", between, 4, 0.5f);
        controller.AttackPrefabs = new List<PrefabStructure> { prefabs[2] };
        controller.AttackInterval = Time.deltaTime;
        FramesUntil(() => (attack = Find<Spawnable>()) != null, 5);
        Assert.InRange(attack.transform.position.y, Ninja.transform.position.y, between.y - 0.25f);
    }

    [Fact]
    public void AFlyingWeaponSpinsAndDiesOnGround()
    {
        FlatTerrainOnly();
        StartRun();
        FlyingWeapon weapon = Object.Instantiate(Scene.GameController.AttackPrefabs[0].ObjectPrefab).GetComponent<FlyingWeapon>();
        weapon.transform.position = new Vector3(Ninja.transform.position.x + 6, 2);
        Engine.Frames(2);
        // The angle is sampled after two frames and again one frame later; the two values must
        // differ.
        float angle = weapon.transform.rotation.eulerAngles.z;
        Engine.Frame();
        Assert.NotEqual(angle, weapon.transform.rotation.eulerAngles.z);
        // A 0.5 square is put 1 unit to the weapon's left. The weapon must be destroyed within 10
        // frames.
        Box("Ground", weapon.transform.position + new Vector3(-1, 0), 0.5f, 0.5f);
        Engine.Frames(10);
        Assert.True(weapon == null);
    }
}
