/*
 * Sets up a collectible pickup. init picks its colour and label from its type, shows the two extra
 * spheres only for the triple type, and starts an endless bobbing tween.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

public class Bonus : MonoBehaviour
{
    public BonusType bonusType;
    public GameObject bonus3dModel;
    public TextMeshPro bonusDescriptionText;
    public GameObject triple_sphere_1, triple_sphere_2;

    public void init(BonusType bonusType)
    {
        this.bonusType = bonusType;

        // Hidden first, so only the triple branch turns them back on.
        triple_sphere_1.SetActive(false);
        triple_sphere_2.SetActive(false);

        if (bonusType == BonusType.SCALE_UP)
        {
            bonus3dModel.GetComponent<Renderer>().material.color = Color.green;
            bonusDescriptionText.text = "Scale Up";
        }
        else if (bonusType == BonusType.SPEED_UP)
        {
            bonus3dModel.GetComponent<Renderer>().material.color = Color.red;
            bonusDescriptionText.text = "Speed Up";
        }
        else if (bonusType == BonusType.TRIPLE_UP)
        {
            bonus3dModel.GetComponent<Renderer>().material.color = Color.yellow;
            bonusDescriptionText.text = "Triple Up";

            triple_sphere_1.SetActive(true);
            triple_sphere_2.SetActive(true);
        }

        // A loop count of -1 means forever. Yoyo moves the model to world Y 0.75 over one second
        // and back again, repeating.
        bonus3dModel.transform.DOMoveY(0.75f, 1).SetLoops(-1, LoopType.Yoyo);
    }
}
