/*
 * Swaps a button's icon sprite to follow its press state. The down sprite shows on an accepted
 * press, and release, fire or cancel bring back the enabled sprite.
 */
using UnityEngine;

public class IconUIButton : UIButton
{
    public string m_IconDownSpriteName = string.Empty;

    public void ChangeIcon(string iconUpSpriteName, string iconDownSpriteName)
    {
        // The disabled and down names get the same sprite, and the up sprite is shown at once.
        m_IconEnableSpriteName = iconUpSpriteName;
        m_IconDisableSpriteName = iconDownSpriteName;
        m_IconDownSpriteName = iconDownSpriteName;
        m_IconSprite.SwitchSprite(iconUpSpriteName);
    }

    public override bool OnButtonDown()
    {
        bool ret = base.OnButtonDown();

        // Only a press that the base accepted switches the sprite.
        if(ret)
        {
            SwitchIconSprite(m_IconDownSpriteName);
        }

        return(ret);
    }

    public override void OnButtonUp()
    {
        base.OnButtonUp();
        SwitchIconSprite(m_IconEnableSpriteName);
    }

    public override void OnButtonFire()
    {
        base.OnButtonFire();
        SwitchIconSprite(m_IconEnableSpriteName);
    }

    public override void OnButtonCancel()
    {
        base.OnButtonCancel();
        SwitchIconSprite(m_IconEnableSpriteName);
    }
}
