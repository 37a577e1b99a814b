using System.Linq;
using UnityEngine;
using Xunit;

public class DungeonTests : GameTest
{
    /// <summary>
    /// Every test here starts on a freshly generated floor, past the menu.
    /// </summary>
    public DungeonTests() => Run("click play");

    private static EnemyController[] Enemies(Room room) => room.GetComponentsInChildren<EnemyController>();

    [Fact]
    public void EnemiesAwakeOnlyInThePlayersRoomChaseAttackAndScaleWithTheFloor()
    {
        // Set before entering, so the room spawns floor-1 enemies: slimes with 6 hp, the other
        // kind with 4.
        GameController.floorNumber = 1;
        Room room = Enter("enemies");
        Run("wait 0.1");
        Assert.All(Enemies(room), e => Assert.Equal(e.gameObject.name == "slime" ? 6 : 4, e.hp));
        // The summed distance to the player must shrink within 0.5 s, which shows the enemies
        // chase.
        float before = Enemies(room).Sum(e => Vector3.Distance(e.transform.position, Player.transform.position));
        Run("wait 0.5");
        Assert.True(Enemies(room).Sum(e => Vector3.Distance(e.transform.position, Player.transform.position)) < before);
        Run("wait 2");
        Assert.True(GameController.Health < 8);
        // Leaving for the start room must put every enemy of this room back to Idle.
        Run("enter 0 0", "wait 0.1");
        Assert.All(Enemies(room), e => Assert.Equal(EnemyState.Idle, e.currentState));
    }

    [Fact]
    public void EnemyWandersOutOfRangeAndASteppedBackPlayerIsNotHit()
    {
        Room room = Enter("enemies");
        Run("wait 0.1");
        EnemyController enemy = Enemies(room)[0];
        // Only the first enemy stays active, so the checks below see its doing alone.
        Enemies(room).Skip(1).ToList().ForEach(e => e.notInRoom = true);
        // 20 units away is out of range, so the enemy wanders, here towards +x.
        Player.transform.position = enemy.transform.position + new Vector3(0, 20);
        float x = enemy.transform.position.x;
        Run("wait 0.2");
        Assert.Equal(EnemyState.Wander, enemy.currentState);
        Assert.True(enemy.transform.position.x > x);
        // The player comes within 0.5 units, then steps 5 away after 0.1 s; health staying 8 shows
        // the stepped-back player is not hit.
        Player.transform.position = enemy.transform.position + new Vector3(0.5f, 0);
        Run("wait 0.1");
        Player.transform.position = enemy.transform.position + new Vector3(5, 0);
        Run("wait 0.5");
        Assert.Equal(8, GameController.Health);
        Player.transform.position += new Vector3(0, 100);
        Run("wait 6");
        Vector3 from = enemy.transform.position;
        Run("wait 0.1");
        Assert.NotEqual(from.y, enemy.transform.position.y);
    }

    [Fact]
    public void FloorSurroundsTheStartRoomAndEnteringARoomMovesTheCamerasAndSpawnsItsEnemies()
    {
        var rooms = RoomController.instance.rooms;
        Assert.Equal((0, 0), (rooms[0].X, rooms[0].Y));
        Assert.Equal(rooms[0], RoomController.instance.startRoom);
        Assert.Equal("boss", rooms.Last().gameObject.name);
        Assert.Subset(rooms.Select(r => r.gameObject.name).ToHashSet(), new[] { "enemies", "chest", "traps" }.ToHashSet());
        // Each room has its own coordinates, and every room but the start touches another at grid
        // distance 1.
        Assert.Equal(rooms.Count, rooms.Select(r => (r.X, r.Y)).Distinct().Count());
        Assert.All(rooms.Skip(1), r => Assert.Contains(rooms, o => System.Math.Abs(o.X - r.X) + System.Math.Abs(o.Y - r.Y) == 1));

        Room room = Room("enemies");
        var points = room.GetComponentInChildren<GridController>().availablePoints.ToList();
        Run($"enter {room.X} {room.Y}");
        Assert.InRange(Enemies(room).Count(e => e.gameObject.name == "slime"), 1, 2);
        Assert.InRange(Enemies(room).Count(e => e.gameObject.name == "mushroom"), 1, 2);
        // Each enemy stands on one of the room's free grid points, no two on the same one.
        Assert.All(Enemies(room), e => Assert.Contains((Vector2)e.transform.position, points));
        Assert.Equal(Enemies(room).Length, Enemies(room).Select(e => e.transform.position.ToString()).Distinct().Count());
        Run("wait 3");
        // Compared as text, which rounds to two decimals and hides float error. A room at (1, -1)
        // puts the main camera at (20, -12, -10) and the minimap camera at (0.32, 5, -0.32).
        Assert.Equal(new Vector3(room.X * 20, room.Y * 12, -10).ToString(), CameraController.instance.transform.position.ToString());
        Assert.Equal(new Vector3(room.X * 0.32f, 5, room.Y * 0.32f).ToString(), Object.FindObjectOfType<MinimapCamera>().transform.position.ToString());
        int count = Enemies(room).Length;
        // Leaving and coming back must not spawn the enemies again.
        Run("enter 0 0", $"enter {room.X} {room.Y}");
        Assert.Equal(count, Enemies(room).Length);
    }

    [Fact]
    public void BossClosesTheDoorsJumpsHurtsAndDiesOpeningTheTrapdoor()
    {
        Room room = Enter("boss");
        SlimeBoss boss = room.GetComponentInChildren<SlimeBoss>();
        Vector3 start = boss.transform.position;
        string output = Run("wait 1.2", "show");
        Assert.Contains("sound: closeDoor", output);
        // Parts after a split, minus one, count the matches: all four doors show closed.
        Assert.Equal(4, output.Split("door (door)").Length - 1);
        Assert.NotEqual(start.ToString(), boss.transform.position.ToString());
        Run("touch boss");
        Assert.Equal(6, GameController.Health);
        GameController.AttackDamage = 20;
        // Damage 20 equals the boss's full 20 hp, so one hit kills it.
        Run("attack", "hit boss", "wait 0.6");
        Assert.True(boss == null);
        Assert.Contains("trapdoor (trapdoorOpened)", Run("show"));
    }

    [Fact]
    public void BossIsNotHurtMidJumpAndAClosedTrapdoorDoesNothing()
    {
        Room room = Enter("boss");
        SlimeBoss boss = room.GetComponentInChildren<SlimeBoss>();
        Run("touch trapdoor", "wait 1");
        Assert.Equal(0, GameController.floorNumber);
        Run("attack", "hit boss");
        // Hit mid-jump, the boss keeps its full 20 hp.
        Assert.Equal(20, boss.hp);
    }

    [Fact]
    public void OpenTrapdoorLeadsToTheNextFloorFromTheSameStartRoom()
    {
        Room start = RoomController.instance.startRoom;
        Room boss = Enter("boss");
        boss.GetComponentInChildren<TransitionController>().Open();
        string output = Run("touch trapdoor", "show");
        Assert.Equal(1, GameController.floorNumber);
        // The label shows floorNumber plus one.
        Assert.Contains("Floor: Floor 2", output);
        Assert.True(boss == null);
        Assert.Equal(start, CameraController.instance.currRoom);
        Assert.Equal(Vector3.zero.ToString(), Player.transform.position.ToString());
        Assert.Equal(7, RoomController.instance.rooms.Count);
    }

    [Fact]
    public void ChestOpensNearOnlyThenGivesItsItem()
    {
        Enter("chest");
        // From afar a click shows no prompt; next to the chest it offers OPEN, then TAKE.
        Assert.DoesNotContain("Prompt", Run("mouse", "show"));
        Assert.Contains("Prompt: OPEN", Run("touch chest", "show"));
        Assert.Contains("Prompt: TAKE", Run("mouse", "show"));
        Run("mouse", "stats");
        Item item = Inventory.instance.items.Single();
        Assert.Equal(1 + item.luckModifier, GameController.Luck);
        Assert.Equal(6 + item.moveSpeedModifier, GameController.MoveSpeed);
        Assert.Contains($"Slot0: {item.name}", Run("show"));
    }

    [Fact]
    public void SlotsListNewestFirstAndHoverShowsTheTooltip()
    {
        Run("key R", "key Alpha1", "stats");
        Assert.Contains("Slot0: Ring01", Run("show"));
        string tooltip = Run("hover 1", "show");
        // "hover 1" shows items[1], its name in bold and its stat lines joined by " / ".
        Assert.Contains($"Tooltip: <b>{Inventory.instance.items[1].itemName}</b>", tooltip);
        Assert.Contains(Inventory.instance.items[1].statsString.Replace("\n", " / "), tooltip);
        Assert.DoesNotContain("Tooltip", Run("unhover 1", "show"));
        // With two items there is no index 2, so no tooltip may appear.
        Object.FindObjectOfType<InventoryUI>().ShowTooltip(2);
        Assert.DoesNotContain("Tooltip", Run("show"));
    }
}
