using UnityEngine;
using System.Collections.Generic;

public class PhotoModeView : View
{
    private bool m_PlaceLatestJewelry = false;

    public override void OnViewLoaded(Dictionary<string, object> parameters)
    {
        base.OnViewLoaded(parameters);

        if(parameters.ContainsKey("PlaceLatestJewelry"))
        {
            m_PlaceLatestJewelry = (bool)parameters["PlaceLatestJewelry"];
        }
        AudioManager.Instance.CustomPlayMusic("EVMEVANJP_Music_IG_Music", true);
    }

    public override void CloseView(Dictionary<string, object> parameters)
    {
        if(m_PlaceLatestJewelry)
        {
            parameters.Add("PlaceLatestJewelry", m_PlaceLatestJewelry);
        }

        base.CloseView(parameters);
    }

    protected override void OnViewOpened()
    {
        base.OnViewOpened();
        gameObject.GetComponent<CustomPhotoModule>().PlayIntroVO();
    }
}
