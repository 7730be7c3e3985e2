/*
 * Shows the disabled or enabled sprite to match the state and tints the enabled one; SetColor
 * forces full opacity.
 */
using UnityEngine;

public class SlimeHit_AttemptUI : MonoBehaviour
{

    [HideInInspector]
    public Color currentColor;
    public SlimeHit_AttemptUI_State state;

    public UI2DSprite disableUI;
    public UI2DSprite enableUI;

    public void ChangeState(SlimeHit_AttemptUI_State _state)
    {
        state = _state;
        // Any other state value hides both sprites.
        disableUI.gameObject.SetActive(state == SlimeHit_AttemptUI_State.Disable);
        enableUI.gameObject.SetActive(state == SlimeHit_AttemptUI_State.Enable);
    }

    public void SetColor(Color clr)
    {
        currentColor = clr;
        currentColor.a = 1f;

        enableUI.color = currentColor;
    }

}
