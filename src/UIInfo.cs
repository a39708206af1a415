using UnityEngine;
using UnityEngine.UI;

public class UIInfo : MonoBehaviour
{
    public PlayerArcade player;
    public Image cdSouffleDraco;

    // Update is called once per frame
    void Update()
    {
        // Calcul de la proportion de l'image remplie en fonction du cooldown
        float fillAmount = 1f - Mathf.Clamp01(player.elapsedTimeSouffleDraconique / player.shootBasicIntervalSouffleDraconique);

        // Remplir l'image
        cdSouffleDraco.fillAmount = fillAmount;
    }
}
