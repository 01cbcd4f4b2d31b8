using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The dice: a roll plays its animation, draws a value (or takes the value the online opponent
/// rolled), shows that face and hands the value to the GameController.
/// </summary>
public class DiceController : MonoBehaviour
{
    public float rollTime = 0.6f;
    int diceValue;

    public void OnDiceRoll()
    {
        GameController game = GameController._obj;
        if (GameManager._obj.b_Multiplayer && !GameManager._obj.b_isDummyMMO && game.TurnNumber == 3)
        {
            diceValue = game.DICE_VALUE;
        }
        else
        {
            diceValue = game.NEW_DICE_LIST[Random.Range(0, game.NEW_DICE_LIST.Count)];
        }
        GetComponent<Animator>().enabled = true;
        Invoke("ShowDiceFace", rollTime);
    }

    void ShowDiceFace()
    {
        GetComponent<Animator>().enabled = false;
        GetComponent<Image>().sprite = (Sprite)Resources.Load("d_" + diceValue, typeof(Sprite));
        GameController._obj.GetDiceValue(diceValue);
    }

    public int GetDiceValue()
    {
        return diceValue;
    }

    public void SetDiceColor()
    {
        GetComponent<Image>().color = GameController._obj.orignalColors[GameController._obj.TurnNumber];
    }
}
