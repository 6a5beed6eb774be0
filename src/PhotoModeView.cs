/*
 * Keeps the place-latest-jewelry flag from the load parameters and starts the in-game music on
 * load. Each open plays the next intro voice-over, and at close the flag is passed on.
 */
using UnityEngine;
using System.Collections.Generic;

public class PhotoModeView : View
{
    private bool m_PlaceLatestJewelry = false;

    public override void OnViewLoaded(Dictionary<string, object> parameters)
    {
        base.OnViewLoaded(parameters);

        if(parameters.ContainsKey(GameConstants.JEWELRY_BOX_PLACE_LATEST_JEWELRY_KEY))
        {
            m_PlaceLatestJewelry = (bool)parameters[GameConstants.JEWELRY_BOX_PLACE_LATEST_JEWELRY_KEY];
        }
        AudioManager.Instance.CustomPlayMusic(GameConstants.IN_GAME_MUSIC_PATH, true);
    }

    public override void CloseView(Dictionary<string, object> parameters)
    {
        if(m_PlaceLatestJewelry)
        {
            // Only a true flag is added, so a false value is left out. The parameters must not
            // already hold this key, because Add throws on a duplicate.
            parameters.Add(GameConstants.JEWELRY_BOX_PLACE_LATEST_JEWELRY_KEY, m_PlaceLatestJewelry);
        }

        base.CloseView(parameters);
    }

    protected override void OnViewOpened()
    {
        base.OnViewOpened();
        gameObject.GetComponent<CustomPhotoModule>().PlayIntroVO();
    }
}
