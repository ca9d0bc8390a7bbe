/*
 * Each frame shows the upgrade price, costUpgrade times costIntPercent, in child 1, and shows
 * child 2 only while LevelController's diamonds cover that price.
 */
using TMPro;
using UnityEngine;

public class UpgradeButtonUI : MonoBehaviour
{
	private LevelController lController;
    private TextMeshProUGUI upgradeCost;
    private Transform trans;

    private void Awake()
    {
        trans = transform;
        lController = GameObject.Find("Level Controller").GetComponent<LevelController>();
        upgradeCost = trans.GetChild(1).GetComponent<TextMeshProUGUI>();
    }

    private void Update()
    {
        upgradeCost.text = (lController.costUpgrade * lController.costIntPercent).ToString();
        // Affordability uses the same product as the displayed price, so the shown price and the
        // child 2 state agree.
        if (lController.Diamond >= lController.costUpgrade * lController.costIntPercent)
        {
            trans.GetChild(2).gameObject.SetActive(true);
        }
        else
        {
            trans.GetChild(2).gameObject.SetActive(false);
        }
    }
}
