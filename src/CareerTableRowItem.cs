/*
 * Unity UI row for one career table entry; SetData copies its four strings into the matching Text
 * fields, which must be assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class CareerTableRowItem : MonoBehaviour
{
    public Text numberText, playerName, carName, pointsLabel;

    void Start()
    {

    }

    public void Highlight()
    {

    }

    public void SetData(string order, string player, string car, string points)
    {
        numberText.text = order;
        playerName.text = player;
        carName.text = car;
        pointsLabel.text = points;
    }
}
