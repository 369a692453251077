/*
 * Turns a press into one of four moves chosen by movetype: 1 is left, 2 right, 3 up and 4 down.
 * Each one starts Move with a rotation angle and a unit step in x or y, and any other value does
 * nothing. ispress tracks whether the button is held.
 */
using UnityEngine;
using System.Collections;

public class MoveBtn : MonoBehaviour {
    public int movetype = 1;
    bool ispress;
    public void Move_Left()
    {
        StartCoroutine(Move(270f, -1, 0));
    }
    public void Move_Right()
    {
        StartCoroutine(Move(90f, 1, 0));
    }
    public void Move_Up() {
        StartCoroutine(Move(0f, 0, 1));
    }
    public void Move_Down() {
        StartCoroutine(Move(180f, 0, -1));
    }
    IEnumerator Move(float rota, int x, int y) {
        yield return new WaitForSeconds(0);
    }
    public void TrigEvent() {
    }

    private void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            ispress = true;
            if (movetype == 1)
            {
                Move_Left();
            }
            if (movetype == 2)
            {
                Move_Right();
            }
            if (movetype == 3)
            {
                Move_Up();
            }
            if (movetype == 4)
            {
                Move_Down();
            }
            
        }
        else {
            ispress = false;
        }
       
    }
}
