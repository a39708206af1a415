using UnityEngine;

/// <summary>
/// The level-up and boss choices. Each public method is a button; a choice applies its upgrade and
/// hides its panel, and the game goes on once no choice is left open.
/// </summary>
public class UIUpgrade : MonoBehaviour
{
    public PlayerArcade player;

    public GameObject panelLv;
    public GameObject panelBoss;

    // The manager has already paused the game.
    public void SelectUpgradeLv()
    {
        panelLv.SetActive(true);
        player.inUI = true;
    }

    public void SelectUpgradeBoss()
    {
        Time.timeScale = 0;
        panelBoss.SetActive(true);
        player.inUI = true;
    }

    #region Level-up choices

    public void MoreFireBall()
    {
        player.nbFireBall = player.nbFireBall + 1;
        Close(panelLv);
    }

    public void MoreDamage()
    {
        player.damage = player.damage + 1;
        Close(panelLv);
    }

    public void Shield()
    {
        player.shield = player.shield + 1;
        Close(panelLv);
    }

    public void GlacialAura()
    {
        player.glacialAura = player.glacialAura + 1;
        player.glacialAuraGo.SetActive(true);
        Close(panelLv);
    }

    public void LightStrike()
    {
        player.lightStrikeEnabled = true;
        player.lightStrike = player.lightStrike + 1;
        Close(panelLv);
    }

    #endregion

    #region Boss choices

    public void BalleOmbre()
    {
        player.balleOmbreEnabled = true;
        player.balleOmbreLv = player.balleOmbreLv + 1;
        Close(panelBoss);
    }

    public void SouffleDraconique()
    {
        player.souffleDraconiqueEnabled = true;
        player.imdDragonSouffleCd.SetActive(true);
        Close(panelBoss);
    }

    #endregion

    void Close(GameObject panel)
    {
        panel.SetActive(false);

        // A boss kill can open both panels at once: time runs again only when both are closed.
        if (!panelLv.activeSelf && !panelBoss.activeSelf)
        {
            player.inUI = false;
            Time.timeScale = 1;
        }
    }
}
