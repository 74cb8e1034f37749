/*
 * Keeps a fixed set of pickups on the map. Start spawns two of each type at spread-out random
 * positions. Collecting one destroys it and spawns a new one of the same type elsewhere, so each
 * type stays at two. Players ask it for a pickup within reach or for the nearest pickup's
 * position.
 */
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;

public class BonusManager : MonoBehaviour
{
    public GameObject bonusPrefab;
    public static BonusManager instance;
    List<Bonus> bonusList = new List<Bonus>();

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // i of 1–2 gives scale, 3–4 gives speed, and 5–6 gives triple.
        for (int i = 1; i <= 6; i++)
        {
            BonusType bonusType = BonusType.TRIPLE_UP;
            if (i <= 2)
            {
                bonusType = BonusType.SCALE_UP;
            }
            else if (i <= 4)
            {
                bonusType = BonusType.SPEED_UP;
            }
            else if (i <= 6)
            {
                bonusType = BonusType.TRIPLE_UP;
            }

            generateABonus(bonusType);
        }
    }

    /// <summary>
    /// Returns the first pickup in list order within 0.5 units, or null if none is that close.
    /// </summary>
    public Bonus isCloseToABonus(Vector3 pos)
    {
        foreach (var item in bonusList)
        {
            if (Vector3.Distance(item.transform.position, pos) <= 0.5f)
            {
                return item;
            }
        }

        return null;
    }
    public void aBonusCollected(Bonus b)
    {
        // Removed from the list before destruction, so later scans never touch a destroyed object.
        bonusList.Remove(b);
        Destroy(b.gameObject);
        generateABonus(b.bonusType);
    }
    private void generateABonus(BonusType bonusType)
    {
        var bonus = Instantiate(bonusPrefab);
        bonus.transform.position = GameController.instance.getRandomPositionForPlacement();
        Bonus bonusComponent = bonus.GetComponent<Bonus>();
        bonus.SetActive(true);
        bonusComponent.init(bonusType);


        bonusList.Add(bonusComponent);
    }

    public Vector3 getNearestBonusPosition(Vector3 pos)
    {
        Bonus target = null;
        float distance = float.MaxValue;
        foreach (var item in bonusList)
        {
            var currDistance = Vector3.Distance(item.transform.position, pos);
            if (currDistance < distance)
            {
                distance = currDistance;
                target = item;
            }
        }

        return target.transform.position;
    }
}
