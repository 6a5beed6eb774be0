/*
 * Plays the intro movie through the native movie player as soon as the view loads.
 */
using UnityEngine;
using System.Collections.Generic;

public class IntroVideoView : View
{
    private const bool SHOW_SKIP_BUTTON_AT_START            = false;
    private const bool USE_SKIP_BUTTON                      = true;
    private const string BACK_ACTION_TRIGGER                = "GO_TO_MAIN_MENU";
    private const string MOVIE_NAME                         = "Intro";
    private const NativeMoviePlayer.eScaleType SCALE_TYPE   = NativeMoviePlayer.eScaleType.FIT_WIDTH;
    
    public override void OnViewLoaded (Dictionary<string, object> parameters)
    {
        base.OnViewLoaded(parameters);

        NativeMoviePlayer.AudioFileType = NativeMoviePlayer.eAudioFileType.WAV;
        // The skip button is enabled but hidden at first, and leaving the movie fires the
        // main-menu action. The movie is scaled to fit the screen width, with WAV audio set just
        // before.
        NativeMoviePlayer.Play(MOVIE_NAME, USE_SKIP_BUTTON, SHOW_SKIP_BUTTON_AT_START, BACK_ACTION_TRIGGER, SCALE_TYPE);
    }    
}
