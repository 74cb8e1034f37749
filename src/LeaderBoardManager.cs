/*
 * Mirrors the ranking of all players onto a fixed set of UI rows. arrangeList sorts players by
 * PlayerController's own ordering and fills row i from player i, hiding the rows of eliminated
 * players. updateToKillTimer adds the leader badge and countdown text, and getPcAtIndex picks the
 * player an elimination step removes. Rows and players are matched by index, so there must be at
 * least as many rows as players.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LeaderBoardManager : MonoBehaviour
{
    public static LeaderBoardManager instance;
    public List<LeaderBoardRowInfo> leaderBoardRowInfoList = new List<LeaderBoardRowInfo>();
    [HideInInspector] public List<PlayerController> allPlayerList = new List<PlayerController>();
    float recheckTime = 1;
    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Must run after GameController has created its AI players; the human is appended last.
    /// </summary>
    public void init()
    {
        allPlayerList.Clear();
        allPlayerList.AddRange(GameController.instance.aiPlayerList);
        allPlayerList.Add(GameController.instance.myPlayerController);
    }

    public void Update()
    {
    }

    public void arrangeList()
    {
        allPlayerList.Sort();

        for (int i = 0; i < allPlayerList.Count; i++)
        {
            var pc = allPlayerList[i];
            var rowInfo = leaderBoardRowInfoList[i];
            if (!pc.isPlayerKilled())
            {
                rowInfo.playerImage.gameObject.SetActive(true);
                    rowInfo.playerText.text = "%" + pc.getCompletePercentage();

                rowInfo.playerImage.color = pc.playerColor;
            }
            else
            {
                rowInfo.playerImage.gameObject.SetActive(false);
            }
        }
    }

    public void updateToKillTimer(int currentStepToKill, int currentStepTimer)
    {
        arrangeList();

        // target ends as the last living player in sorted order, the one named in the countdown.
        // The leader badge goes on row 0 only if that player is alive.
        LeaderBoardRowInfo target = null;
        PlayerController targetPc = null;
        for (int i = 0; i < allPlayerList.Count; i++)
        {
            var pc = allPlayerList[i];
            var rowInfo = leaderBoardRowInfoList[i];

            rowInfo.eliminationImage.gameObject.SetActive(false);
            rowInfo.playerLeaderImage.gameObject.SetActive(false);
            if (!pc.isPlayerKilled())
            {
                if(i == 0)
                {
                    rowInfo.playerLeaderImage.gameObject.SetActive(true);
                }

                target = rowInfo;
                targetPc = pc;
            }
        }
        target.eliminationImage.gameObject.SetActive(true);
        target.playerEliminationText.text = targetPc.playerName + " will be eliminated in " + currentStepTimer + " secs";
    }

    /// <summary>
    /// Returns the playerIndex-th living player in sorted order, counting from 1, or null if fewer
    /// are alive. When the index equals the living count, this is the same last living player the
    /// countdown names.
    /// </summary>
    public PlayerController getPcAtIndex(int playerIndex)
    {
        arrangeList();

        int playerCounter = 0;
        
        for (int i = 0; i < allPlayerList.Count; i++)
        {
            if (!allPlayerList[i].isPlayerKilled())
            {
                playerCounter++;
            }

            if (playerCounter == playerIndex)
            {
                return allPlayerList[i];
            }
        }

        return null;
    }

    public void resetAll()
    {
        for (int i = 0; i < allPlayerList.Count; i++)
        {
            var rowInfo = leaderBoardRowInfoList[i];
            rowInfo.eliminationImage.gameObject.SetActive(false);
            rowInfo.playerLeaderImage.gameObject.SetActive(false);
        }
    }
}
