/*
 * Switches among four panels. Play shows the in-game panel and starts the round through
 * GameController. The no-thanks button closes the second-chance panel and ends the round as a
 * loss. Game over shows the result text and an interstitial, and continue resets the round and
 * returns to the menu.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Switches the panels and handles their buttons.
/// </summary>
public class UIController : MonoBehaviour
{
    public static UIController instance;
    public GameObject mainMenuPanel, inGamePanel, secondPanel, gameOverPanel;
    public Text gameOverText;

    void Awake()
    {
        instance = this;
    }

    public void playClicked()
    {
        mainMenuPanel.SetActive(false);
        inGamePanel.SetActive(true);
        GameController.instance.startClicked();
    }

    public void ShowSecondChancePanel()
    {
        secondPanel.SetActive(true);
    }

    public void watchAdClicked()
    {
        // The second-chance panel stays on screen here; only noThanksClicked hides it.
        AdManager.instance.ShowIncentivizedAdForSecondChance();
    }

    public void noThanksClicked()
    {
        secondPanel.SetActive(false);
        gameOver(false);
    }

    public void gameOver(bool isWinner)
    {
        inGamePanel.SetActive(false);
        gameOverPanel.SetActive(true);
        gameOverText.text = isWinner ? "You Win!" : "You Lose!";
        AdManager.instance.showAd();
    }

    public void gameOverContinueClicked()
    {
        gameOverPanel.SetActive(false);
        GameController.instance.reset();
        mainMenuPanel.SetActive(true);
    }
}
