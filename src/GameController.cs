/*
 * Holds the run's player stats in static fields, so any script can read or change them without a
 * reference, and resets them in Awake when the game scene loads. Strike rolls the critical chance
 * for outgoing damage. DamagePlayer and HealPlayer keep health between 0 and MaxHealth, and
 * reaching 0 triggers the player's Death animation. Update rewrites the stats text each frame, and
 * SaveHighestScore keeps the best floorNumber in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameController : MonoBehaviour
{
    public static int floorNumber = 0;
    private static int health = 8;
    private static int maxHealth = 8;
    private static float moveSpeed = 6;
    private static float attackDamage = 1;
    private static float criticDamage = 150; //Porcentaje de daño
    private static int luck = 1; //Porcentaje de ocurrencia
    
    public static GameObject player;
    public static bool showFullStats = false;

    public Text statsText;

    public static GameController instance;

    //Animacion Player
    private static Animator playerAnimator;
    private static AudioManager audioManager;

    /// <summary>
    /// Static fields outlive scene loads, so each load of the game scene puts floor and stats back
    /// to their starting values here. It also needs objects tagged Player and Audio.
    /// </summary>
    private void Awake()
    {
        floorNumber = 0;
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;

        health = 8;
        maxHealth = 8;
        moveSpeed = 6;
        attackDamage = 1;
        criticDamage = 150;
        luck = 1;

        player = GameObject.FindGameObjectWithTag("Player");
        playerAnimator = player.GetComponent<Animator>();

        if (instance == null) {
            instance = this;
        }

        audioManager = GameObject.FindGameObjectWithTag("Audio").GetComponent<AudioManager>();
        audioManager.PlayMusic(audioManager.backgroundGame);
    }

    //Metodos Getters
    public static int Health {
        get { return health; }
        set { health = value; }
    }

    public static int MaxHealth {
        get { return maxHealth; }
        set { maxHealth = value; }
    }

    public static float MoveSpeed {
        get { return moveSpeed; }
        set { moveSpeed = value; }
    }

    public static float AttackDamage {
        get { return attackDamage; }
        set { attackDamage = value; }
    }

    public static float CriticDamage {
        get { return criticDamage; }
        set { criticDamage = value; }
    }

    public static int Luck {
        get { return luck; }
        set { luck = value; }
    }

    // Update is called once per frame
    void Update()
    {
        // showFullStats, toggled from DaxMov, selects labelled text; otherwise only the values are
        // shown, one per line.
        if (showFullStats) {
            statsText.text = "Spd: " + moveSpeed.ToString() 
                          + "\nDmg: " + attackDamage.ToString() 
                          + "\nCrD: " + criticDamage.ToString() + "%" 
                          + "\nLck: " + luck.ToString() + "%\n";
        } else {
            statsText.text = moveSpeed.ToString() 
                          + "\n" + attackDamage.ToString() 
                          + "\n" + criticDamage.ToString() + "%" 
                          + "\n" + luck.ToString() + "%\n";
        }
        
    }

    //Funciones para el ataque
    public static float Strike() {
        // Random.Range with ints excludes the upper bound, so the roll is 1 to 100 and luck is the
        // critical chance in percent. For example, damage 1 with criticDamage 150 returns 1.5.
        if (Random.Range(1, 101) <= luck) {
            audioManager.PlaySFX(audioManager.criticHit);
            Debug.Log("Critic");
            return (attackDamage * (criticDamage / 100));
        } else {
            return attackDamage;
        }
    }

    //Funciones para hacer daño al jugador
    public static void DamagePlayer(int damage) {
        // Once health is 0, further hits are ignored, so KillPlayer fires once. For example,
        // health 1 and damage 2 clamp to 0 and trigger it.
        if (health > 0) {
            health -= damage;
            if (health <= 0) {
                health = 0;
                KillPlayer();
                //Perder juego
            }
        }
    }

    public void ApplyStatModifiers(Item item) {
        maxHealth += item.healthModifier;
        // A health item raises current health by the same amount as the maximum.
        health += item.healthModifier;
        attackDamage += item.strengthModifier;
        criticDamage += item.criticModifier;
        luck += item.luckModifier;
        moveSpeed += item.moveSpeedModifier;

        // Luck is a percent chance, so it is capped at 100, where every strike is critical.
        if (luck > 100) {
            luck = 100;
        }
    }

    //Funciones para curar al jugador
    public static void HealPlayer(int healAmount) {
        // For example, health 6 with MaxHealth 8 healed by 4 ends at 8.
        health = Mathf.Min(MaxHealth, health + healAmount);
    }

    //Funciones que activan las animaciones
    private static void KillPlayer() {
        playerAnimator.SetTrigger("Death");
    }

    public static void EndGame() {
        SaveHighestScore();
        SceneManager.LoadSceneAsync("MainMenu");
    }

    public static void SaveHighestScore() {
        // GetInt returns 0 when no score has been saved, so the first run that reaches a floor
        // above 0 stores it.
        if (PlayerPrefs.GetInt("HighestScore") < floorNumber) {
            PlayerPrefs.SetInt("HighestScore", floorNumber);
            PlayerPrefs.Save();
        }
    }
}
