/*
 * Draws the health bar from GameController each frame, with every heart image standing for 4
 * health points and showing how many quarters of it remain.
 */
using UnityEngine;
using UnityEngine.UI;

public class Health : MonoBehaviour
{
    private int health;
    private int maxHealth;

    public int numOfHearts;

    public Image[] hearts;
    public Sprite fullHeart;
    public Sprite heart3;
    public Sprite heart2;
    public Sprite heart1;
    public Sprite emptyHeart;

    
    void Update()
    {
        health = GameController.Health;
        maxHealth = GameController.MaxHealth;

        // Rounds up, so 8 max health shows 2 hearts and 10 shows 3, the last one partial.
        numOfHearts = maxHealth / 4;

        if (maxHealth % 4 != 0)
        {
            numOfHearts++;
        }

        // Clamps only the local copy used for drawing; GameController.Health is not changed here.
        if (health > maxHealth)
            health = maxHealth;

        for (int i = 0; i < hearts.Length; i++)
        {
            //Si Hay vida muestra los corazones
            if (i < numOfHearts)
            {
                hearts[i].enabled = true;
            }
            else
            {
                hearts[i].enabled = false;
            }

            //Mostramos el daño que tenemos
            int maxLifeHP = (i + 1) * 4;
            // How much of heart i is missing. For example, health 6 gives -2 for heart 0 (full), 2
            // for heart 1 (heart2) and 6 for heart 2 (empty).
            int currHP = maxLifeHP - health;
            //Corazon lleno
            if (currHP <= 0)
            {
                hearts[i].sprite = fullHeart;
            }
            else
            {
                switch (currHP)
                {
                    case 1:
                        hearts[i].sprite = heart3;
                        break;
                    case 2:
                        hearts[i].sprite = heart2;
                        break;
                    case 3:
                        hearts[i].sprite = heart1;
                        break;
                    default:
                        hearts[i].sprite = emptyHeart;
                        break;
                }
            }
        }
    }

}
