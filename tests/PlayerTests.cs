/*
 * Exercises the player in game after play, covering movement, dash, attack, the stats panel,
 * hearts, cheats, death and items. Tests read Rigidbody2D velocity, the Animator, enemy hp, the
 * inventory and GameController statics after Run sequences whose waits advance time. The expected
 * numbers follow from pinned values: speed 6, damage 1, crit 150%, health capped at 8, and four
 * health per heart.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayerTests : GameTest
{
    /// <summary>
    /// xUnit creates a new instance for each test, so every test starts right after play.
    /// </summary>
    public PlayerTests() => Run("click play");

    private static Vector2 Velocity => Player.GetComponent<Rigidbody2D>().velocity;

    [Fact]
    public void MoveSetsVelocityFacesTheWayAndWalks()
    {
        Run("move -1 0.5");
        // Velocity is input times speed 6, so (-1, 0.5) gives (-6, 3), and a negative x flips
        // localScale.x to -5.
        Assert.Equal((-6f, 3f), (Velocity.x, Velocity.y));
        Assert.Equal(-5, Player.transform.localScale.x);
        Assert.True(Player.GetComponent<Animator>().GetBool("isWalking"));
        Run("wait 1", "move 0 0");
        Assert.Equal(-6.12f, Player.transform.position.x, 2);
        Assert.False(Player.GetComponent<Animator>().GetBool("isWalking"));
        Run("move 1 0", "dash", "move 0 0", "wait 0.3");
        Assert.Equal(0f, Velocity.x);
    }

    [Fact]
    public void DashGoesTheFacingWayAndWaitsForItsCooldown()
    {
        Run("move -1 0", "move 0 0", "dash");
        // Dash runs at three times speed in the facing direction, here -18, even with the input
        // released.
        Assert.Equal(-18f, Velocity.x);
        Run("wait 0.2");
        Assert.Equal(0f, Velocity.x);
        Run("dash");
        Assert.Equal(0f, Velocity.x);
        Run("attack", "wait 0.4", "dash");
        Assert.Equal(0f, Velocity.x);
        // With the waits adding up to 0.2, 0.6 and 1.3 s, dashes are refused; after 2.3 s one goes
        // through.
        Run("wait 0.5", "attack", "wait 0.2", "dash");
        Assert.Equal(0f, Velocity.x);
        Run("wait 1", "dash");
        Assert.Equal(-18f, Velocity.x);
    }

    [Fact]
    public void AttackHitsForOneSwingAndKillsAtZeroHp()
    {
        GameController.Luck = 0;
        Enter("enemies");
        EnemyController slime = All<EnemyController>().First(e => e.gameObject.name == "slime");
        Run("hit slime", "attack", "hit slime");
        // With Luck 0 there is no critical, so hp 2 means only the hit during the swing counted.
        Assert.Equal(2, slime.hp);
        Run("wait 0.3", "hit slime");
        Assert.Equal(2, slime.hp);
        GameController.AttackDamage = 5;
        Assert.Contains("sound: slimeDeath", Run("attack", "hit slime"));
        Run("wait 0.6");
        // Unity's overloaded equality reports a destroyed object as null, so this checks the slime
        // was removed.
        Assert.True(slime == null);
    }

    [Fact]
    public void StatsToggleTheLongViewTheCursorAndTheSlots()
    {
        Run("key Alpha1");
        string shortView = Run("show");
        Assert.Contains("Stats: 6 / 1 / 150% / 1% / ", shortView);
        Assert.DoesNotContain("Slot0", shortView);
        string longView = Run("stats", "show");
        Assert.Contains("Stats: Spd: 6 / Dmg: 1 / CrD: 150% / Lck: 1% / ", longView);
        Assert.Contains("Slot0: Ring01", longView);
        Assert.Contains("cursor: visible, None", longView);
    }

    [Fact]
    public void HeartsShowQuartersAndEachHurtCosts()
    {
        Enter("traps");
        // A trap costs 2 of 8 health, which leaves Heart1 at two quarters.
        Assert.Contains("Heart1: heart2", Run("touch trap", "show"));
        Enter("boss");
        Run("touch boss");
        Assert.Equal(4, GameController.Health);
        GameController.HealPlayer(9);
        // Healing caps at MaxHealth: 4 + 9 stops at 8.
        Assert.Equal(8, GameController.Health);
        GameController.DamagePlayer(1);
        Assert.Contains("Heart1: heart3", Run("show"));
    }

    [Fact]
    public void DeathStopsThePlayerSavesTheFloorAndReturnsToTheMenu()
    {
        GameController.floorNumber = 2;
        GameController.Health = 2;
        Run("move 1 0");
        Enter("traps");
        Run("touch trap");
        Assert.True(Player.GetComponent<DaxMov>().died);
        Assert.Equal(0f, Velocity.x);
        string output = Run("wait 1", "show");
        // Splitting on the marker and dropping the first part counts its occurrences, so the menu
        // scene loads exactly once.
        Assert.Single(output.Split("scene: MainMenu")[1..]);
        Assert.Contains("Last Floor Reached: 2", output);
    }

    [Fact]
    public void CheatsAddTheRingARandomItemAndToggleTheCollider()
    {
        Run("key Alpha1", "key R");
        Assert.Equal(2, Inventory.instance.items.Count);
        Assert.Equal("Ring of Life", Inventory.instance.items[1].itemName);
        Assert.Equal(12 + Inventory.instance.items[0].healthModifier, GameController.MaxHealth);
        int health = GameController.Health;
        Run("key G");
        Enter("traps");
        Run("touch trap");
        // G turns the collider off, so the trap does no damage until G is pressed again.
        Assert.Equal(health, GameController.Health);
        Run("key G", "touch trap");
        Assert.Equal(health - 2, GameController.Health);
    }

    [Fact]
    public void StrikeIsCriticalByLuck()
    {
        GameController.AttackDamage = 2;
        GameController.Luck = 0;
        Assert.Equal(2f, GameController.Strike());
        GameController.Luck = 100;
        // Luck 100 forces a critical: 2 × 150% = 3.
        Assert.Equal(3f, GameController.Strike());
    }

    [Fact]
    public void ItemsRaiseHealthWithMaxHealthAndCapLuck()
    {
        GameController.Health = 5;
        GameController.Luck = 95;
        ItemDatabase database = Object.FindObjectOfType<ItemDatabase>();
        Inventory.instance.AddItem(database.allItems[7]);
        Inventory.instance.AddItem(database.allItems[4]);
        // Together the two items lift Health from 5 to 9 and MaxHealth to 12, and Luck from 95
        // stops at 100.
        Assert.Equal((9, 12, 100), (GameController.Health, GameController.MaxHealth, GameController.Luck));
    }

    [Fact]
    public void DamageFiresTheDeathOnceAndStopsAtZero()
    {
        GameController.DamagePlayer(9);
        Run("wait 0.1");
        Player.GetComponent<Rigidbody2D>().velocity = new Vector2(5, 0);
        GameController.DamagePlayer(2);
        Run("wait 0.1");
        Assert.Equal(0, GameController.Health);
        // Health stays at 0 and the death stop does not repeat, so the velocity set afterwards
        // survives.
        Assert.Equal(5f, Velocity.x);
    }

    [Fact]
    public void HeartsCountAPartialHeartAsWhole()
    {
        GameController.MaxHealth = 10;
        GameController.Health = 5;
        string hearts = string.Join(" ", Run("show").Split('\n').Where(l => l.StartsWith("Heart")).Select(l => l.Trim()));
        // MaxHealth 10 needs three hearts because 2.5 rounds up, and Health 5 fills Heart0 with 4
        // and leaves one quarter in Heart1.
        Assert.Equal("Heart0: fullHeart Heart1: heart1 Heart2: emptyHeart", hearts);
    }
}
