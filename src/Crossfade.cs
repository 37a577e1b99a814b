/*
 * Drives a fade animation through the Animator's Fade flag and shows the floor label, refreshed
 * every frame from the static floor counter. The counter starts at zero, so floor 0 displays as
 * Floor 1.
 */
using TMPro;
using UnityEngine;

public class Crossfade : MonoBehaviour
{
    public static Crossfade instance;
    public GameObject floorText;
    private TextMeshProUGUI textMeshPro;
    private Animator animator;
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        textMeshPro = floorText.GetComponent<TextMeshProUGUI>();
        animator = GetComponent<Animator>();
    }

    private void Update()
    {
        textMeshPro.text = "Floor " + (GameController.floorNumber + 1);
    }

    public void StartFloor()
    {
        this.animator.SetBool("Fade", true);
    }

    public void FadeOut()
    {
        this.animator.SetBool("Fade", true);
    }

    public void EndFadeOut()
    {
        this.animator.SetBool("Fade", false);

    }
}
