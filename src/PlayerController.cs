/*
 * Moves one player each frame while the round is IN_GAME and the player is alive. The human
 * follows the input axes; an AI heads for a target it picks again on arrival. Each step is clamped
 * to GameController's bounds, the side brushers are placed beside the heading, and a nearby bonus
 * is collected. A bonus effect lasts BONUS_TIME through Invoke, and endBonus clears it. The score
 * changes only through addScore and loseScore, and it drives the percentage and the sort order.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// One player, the human or an AI: moves while the round runs, picks up bonuses and keeps the
/// score of the cells it holds. Its ChildBrusher children do the painting.
/// </summary>
public class PlayerController : MonoBehaviour, IComparable<PlayerController>
{
    const float BONUS_TIME = 5;
    public int playerId;
    public bool isMyPlayer;
    public Color playerColor;
    public float speed = 4;
    public Vector3 cameraOffset = new Vector3(0, 12, -8);
    public ChildBrusher childBrusher, leftBrusher, rightBrusher;
    int score;
    bool isKilled;
    float speedMultiplier = 1;
    Vector3 direction, target;

    public string playerName
    {
        get { return isMyPlayer ? "You" : "Player " + playerId; }
    }

    public void setPlayerId(int id)
    {
        playerId = id;
    }

    public void initAIBeforeGame(Color color)
    {
        playerColor = color;
        gameObject.SetActive(true);
        startGameClicked();
        // Targeting the current position makes the first Update pick a real target at once, since
        // the distance 0 is under 0.5.
        target = transform.position;
        childBrusher.updateBrushColor();
        leftBrusher.updateBrushColor();
        rightBrusher.updateBrushColor();
    }

    public void skinUpdated()
    {
        playerColor = SkinManager.instance.getPlayerColor();
        childBrusher.skinUpdated();
        leftBrusher.skinUpdated();
        rightBrusher.skinUpdated();
    }

    public void updateCamera()
    {
        Camera.main.transform.position = transform.position + cameraOffset;
    }

    public void startGameClicked()
    {
        score = 0;
        isKilled = false;
        endBonus();
    }

    void Update()
    {
        if (GameController.instance.gameState != GameStates.IN_GAME || isKilled)
        {
            return;
        }

        if (isMyPlayer)
        {
            var input = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
            // Zero input keeps the last heading, so the player keeps moving after the axes return
            // to 0.
            if (input.magnitude > 0)
            {
                direction = input.normalized;
            }
        }
        else
        {
            if (Vector3.Distance(transform.position, target) < 0.5f)
            {
                // Half the time the target is the nearest bonus, otherwise a random point on the
                // map.
                target = Random.Range(0f, 1f) < 0.5f
                    ? BonusManager.instance.getNearestBonusPosition(transform.position)
                    : GameController.instance.getRandomPositionOnMap();
            }
            direction = (target - transform.position).normalized;
        }

        var gc = GameController.instance;
        // At speed 4 and 1/32 s a frame, this moves 0.125 units, or 0.1875 with the speed bonus.
        var pos = transform.position + direction * (speed * speedMultiplier * Time.deltaTime);
        pos.x = Math.Clamp(pos.x, gc.minX, gc.maxX);
        pos.z = Math.Clamp(pos.z, gc.minZ, gc.maxZ);
        transform.position = pos;

        // The side brushers stand one cell to each side of the heading.
        var side = new Vector3(direction.z, 0, -direction.x) * 0.25f;
        // (z, 0, -x) turns the heading a quarter right: heading (0, 0, 1) puts the right brusher
        // at (0.25, 0, 0) and the left at (-0.25, 0, 0).
        rightBrusher.transform.localPosition = side;
        leftBrusher.transform.localPosition = side * -1;

        if (isMyPlayer)
        {
            updateCamera();
        }

        Bonus b = BonusManager.instance.isCloseToABonus(transform.position);
        if (b != null)
        {
            startBonus(b.bonusType);
            BonusManager.instance.aBonusCollected(b);
        }
    }

    void startBonus(BonusType bonusType)
    {
        // Ending the old effect first also cancels its pending endBonus, so a second bonus taken
        // at 4 s still lasts its full 5 s.
        endBonus();
        if (bonusType == BonusType.SCALE_UP)
        {
            transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        }
        else if (bonusType == BonusType.SPEED_UP)
        {
            speedMultiplier = 1.5f;
        }
        else if (bonusType == BonusType.TRIPLE_UP)
        {
            leftBrusher.gameObject.SetActive(true);
            rightBrusher.gameObject.SetActive(true);
        }
        Invoke("endBonus", BONUS_TIME);
    }

    void endBonus()
    {
        CancelInvoke("endBonus");
        transform.localScale = Vector3.one;
        speedMultiplier = 1;
        leftBrusher.gameObject.SetActive(false);
        rightBrusher.gameObject.SetActive(false);
    }

    public void addScore()
    {
        score++;
    }

    public void loseScore()
    {
        score--;
    }

    /// <summary>
    /// The share of the map's cells that this player holds, in percent with one decimal.
    /// </summary>
    public float getCompletePercentage()
    {
        int cells = ColorMap.instance.mapDimension * ColorMap.instance.mapDimension;
        // Double division keeps the fraction. With mapDimension 50 there are 2500 cells, and a
        // score of 333 gives 13.32, rounded to 13.3.
        return (float)Math.Round(score * 100.0 / cells, 1);
    }

    public void kill()
    {
        isKilled = true;
        gameObject.SetActive(false);
    }

    public void live()
    {
        isKilled = false;
        gameObject.SetActive(true);
    }

    public bool isPlayerKilled()
    {
        return isKilled;
    }

    /// <summary>
    /// The higher score sorts first.
    /// </summary>
    public int CompareTo(PlayerController other)
    {
        // Comparing the other's score to this one reverses the order, so sorting scores 5 and 9
        // gives 9 first.
        return other.score.CompareTo(score);
    }
}
