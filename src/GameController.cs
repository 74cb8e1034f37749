/*
 * Runs one round of an elimination painting game. Start spawns six AI copies of the player's
 * object with ids 1 to 6, and the human gets id 999. startClicked resets the grid and players,
 * then starts a coroutine that counts down and each step eliminates the player the leaderboard
 * ranks last among the living. ColorMap reports score changes by these ids. A round is lost when
 * the human is eliminated, with one possible rewarded-ad second chance, and won when one player
 * remains.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Es.InkPainter;
using GameAnalyticsSDK;
using UnityEngine;
using Random = UnityEngine.Random;

public class GameController : MonoBehaviour
{
    public GameStates gameState;
    public PlayerController myPlayerController;
    public List<PlayerController> aiPlayerList = new List<PlayerController>();
    public float minX, maxX,minZ,maxZ;
    public InkCanvas inkCanvas;
    public static GameController instance;
    int kalanPlayer;
    public bool isFirstGameover;

    void Awake()
    {
        instance = this;
    }
    void Start()
    {
        GameAnalytics.Initialize();

        gameState = GameStates.MAIN_MENU;
        var colors = SkinManager.instance.getAIColorList();
        // Ids follow list order, so aiPlayerList[id - 1] finds a player by id; colors needs at
        // least six entries.
        for (int i = 0; i < 6; i++)
        {
            var ai = Instantiate(myPlayerController.gameObject);
            var aiPlayer = ai.GetComponent<PlayerController>();
            aiPlayer.transform.position = getRandomPositionForPlacement();

            aiPlayer.initAIBeforeGame(colors[i]);
            aiPlayer.setPlayerId(i + 1);

            aiPlayerList.Add(aiPlayer);
        }

        myPlayerController.setPlayerId(999);
        myPlayerController.isMyPlayer = true;
        myPlayerController.skinUpdated();
        myPlayerController.transform.position = getRandomPositionForPlacement();
        myPlayerController.updateCamera();

        LeaderBoardManager.instance.init();
    }

    public void startClicked()
    {
        isFirstGameover = true;
        


        LeaderBoardManager.instance.resetAll();
        ColorMap.instance.reset();

        var colors = SkinManager.instance.getAIColorList();
        for (int i = 0; i < aiPlayerList.Count; i++)
        {
            aiPlayerList[i].initAIBeforeGame(colors[i]);
            aiPlayerList[i].startGameClicked();
        }
        myPlayerController.startGameClicked();

        gameState = GameStates.IN_GAME;
        // Stopping by name first keeps a restart from running two countdowns. Starting by name
        // lets StopCoroutine with that name stop it.
        StopCoroutine("startGameOverControllerThread");
        // The starting count is 7: six AI players plus the human.
        StartCoroutine("startGameOverControllerThread", aiPlayerList.Count + 1);

        LeaderBoardManager.instance.resetAll();
        LeaderBoardManager.instance.arrangeList();
    }


    /// <summary>
    /// Tries up to 500 random points at height 0.5. It returns the first point at least 3 units
    /// from every AI player, or else the last point tried.
    /// </summary>
    public Vector3 getRandomPositionForPlacement()
    {
        int counter = 500;
        Vector3 pos = new Vector3(Random.Range(minX, maxX), 0.5f, Random.Range(minZ, maxZ));
        while (counter > 0)
        {
            pos = new Vector3(Random.Range(minX, maxX), 0.5f, Random.Range(minZ, maxZ));
            if (checkForAwayness(pos)) { return pos; }
            counter--;
        }
        return pos;
    }
    public Vector3 getRandomPositionOnMap()
    {
        return new Vector3(Random.Range(minX, maxX), 0.5f, Random.Range(minZ, maxZ));
    }
    bool checkForAwayness(Vector3 pos)
    {
        float minDistance = 3;
        // Only AI players are checked. During Start the list is still growing, so each new AI is
        // spaced only from those placed before it.
        foreach (var item in aiPlayerList)
        {
            if (Vector3.Distance(item.transform.position, pos) < minDistance)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// currentStepToKill is both the number of players still in and the leaderboard position
    /// eliminated next. kalanPlayer mirrors it so SecondChance can resume.
    /// </summary>
    IEnumerator startGameOverControllerThread(int currentStepToKill)
    {
        kalanPlayer = currentStepToKill;

        int currentStepTimer = getCurrentStepTime(currentStepToKill);
        while (true)
        {
            yield return new WaitForSeconds(1);
            currentStepTimer --;
            if (currentStepToKill != 7)
            {
                if (currentStepTimer <= 5)
                {
                    LeaderBoardManager.instance.updateToKillTimer(currentStepToKill, currentStepTimer);
                }
                else
                {
                    LeaderBoardManager.instance.arrangeList();
                }
            }
            else
            {
                if (currentStepTimer <= 5)
                {
                    LeaderBoardManager.instance.updateToKillTimer(currentStepToKill, currentStepTimer);
                }
                else
                {
                    LeaderBoardManager.instance.arrangeList();
                }
            }

            // With 7 players the first elimination comes after 15 seconds and each later one after
            // 7. Six eliminations therefore take 15 + 5 × 7 = 50 seconds before the count reaches
            // 1 and the human wins.
            if(currentStepTimer <= 0)
            {
                killPlayer(currentStepToKill);

                // This check runs before the count drops, so kalanPlayer still holds the step at
                // which the human fell.
                if (myPlayerController.isPlayerKilled())
                {
                    gameOver(false);
                    break;
                }

                currentStepToKill--;
                kalanPlayer = currentStepToKill;
                currentStepTimer = getCurrentStepTime(currentStepToKill);

                if(currentStepToKill == 1)
                {
                    gameOver(true);
                    break;
                }
            }
        }
    }

    public void killPlayer(int currentStepToKill)
    {
        LeaderBoardManager.instance.resetAll();
        PlayerController controller = LeaderBoardManager.instance.getPcAtIndex(currentStepToKill);
        controller.kill();
    }

    void gameOver(bool isWinner)
    {
        gameState = GameStates.MAIN_MENU;
        StopCoroutine("startGameOverControllerThread");

        // The second-chance panel appears at most once per round, only on a loss, and only if a
        // rewarded ad is ready.
        if(isFirstGameover && !isWinner && AdManager.instance.isIncentivizedAvailable())
        {
            UIController.instance.inGamePanel.SetActive(false);
            UIController.instance.ShowSecondChancePanel();

            isFirstGameover = false;
        }
        else
        {
            UIController.instance.gameOver(isWinner);
        }
    }

    public void reset()
    {
        myPlayerController.gameObject.SetActive(true);
        inkCanvas.ResetPaint();

        var colors = SkinManager.instance.getAIColorList();
        for (int i = 0; i < aiPlayerList.Count; i++)
        {
            var aiPlayer = aiPlayerList[i];
            aiPlayer.transform.position = getRandomPositionForPlacement();
            aiPlayer.initAIBeforeGame(colors[i]);
        }
    }

    int getCurrentStepTime(int currentStepToKill)
    {
        if (currentStepToKill == 7)
        {
            return 15;
        }
        else
        {
            return 7;
        }
    }

    /// <summary>
    /// Id 999 is the human, and any other id indexes the AI list; for example, id 3 maps to
    /// aiPlayerList[2].
    /// </summary>
    public void lostAPoint(int playerId)
    {
        if(playerId == 999)
        {
            myPlayerController.loseScore();
        }
        else
        {
            aiPlayerList[playerId - 1].loseScore();
        }
    }

    public void gainAPoint(int playerId)
    {
        if (playerId == 999)
        {
            myPlayerController.addScore();
        }
        else
        {
            aiPlayerList[playerId - 1].addScore();
        }
    }
    /// <summary>
    /// Restarts the countdown from kalanPlayer with a fresh timer and revives the human.
    /// </summary>
    public void SecondChance()
    {
        UIController.instance.secondPanel.SetActive(false);
        UIController.instance.inGamePanel.SetActive(true);
        StartCoroutine("startGameOverControllerThread", kalanPlayer);
        gameState = GameStates.IN_GAME;
        myPlayerController.live();
    }
}
