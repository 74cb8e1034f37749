/*
 * UI references for one leaderboard row: colour swatch, percentage, leader badge and elimination
 * notice.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeaderBoardRowInfo :MonoBehaviour
{
    public Image playerImage;
    public Text playerText;
    public Image playerLeaderImage;
    public Image eliminationImage;
    public Text playerEliminationText;
}
