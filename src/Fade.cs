/*
 * Fades a canvas renderer's alpha toward a target and runs a one-shot completion callback when the
 * target is reached. SimpleFade sets the start alpha, the target and a speed per second. Update
 * then steps the alpha each frame until it passes the target. FadeOut, FadeIn and FadeOutFadeIn
 * are wrappers, and the last one chains two fades through the completion callback. A call made
 * while IsFading is true is ignored.
 */
using System;
using UnityEngine;


public class Fade : MonoBehaviour {

    [SerializeField]
    private CanvasRenderer _fadeInOutRenderer;

    private bool _fading = false;
    public bool IsFading { get { return _fading; } private set { _fading = value; } }

    private bool _isFadeOutComplete = false;
    public bool IsFadeOutComplete { get { return _isFadeOutComplete; } set { _isFadeOutComplete = value; } }

    private float _alphaSpeed = 1.0f;
    private float _alphaTarget;

    private Action _callback;

    void Update()
    {
        if( IsFading )
        {
            float alpha = _fadeInOutRenderer.GetAlpha();
            alpha += _alphaSpeed * Time.deltaTime;
            // && binds tighter than ||, so this finishes once alpha passes the target in its
            // direction of travel; with speed 0.5 and target 1 it stops when alpha first exceeds
            // 1.
            if( _alphaSpeed > 0.0f && alpha > _alphaTarget || _alphaSpeed < 0.0f && alpha < _alphaTarget )
            {
                alpha = _alphaTarget;
                _fadeInOutRenderer.SetAlpha( alpha );
                if( _callback != null )
                {
                    // The callback is cleared before it runs, so a callback that starts a new
                    // fade, as FadeOutFadeIn's does, keeps the callback that new fade installs.
                    Action tmpCallBack = _callback;
                    _callback = null;
                    tmpCallBack();
                }
            }
            else
            {
                _fadeInOutRenderer.SetAlpha( alpha );
            }
        }
    }

    public void SimpleFade(float duration, float from, float to, bool hideAfterCallBack, Action callBackAction)
    {

        if(_fadeInOutRenderer == null)
        {
            _fadeInOutRenderer = GetComponentInChildren<CanvasRenderer>();
        }
        
        if( !IsFading )
        {
            gameObject.SetActive( true );
            _fadeInOutRenderer.SetAlpha( from );
            _alphaTarget = to;
            // Alpha units per second: going from 0 to 1 over 2 seconds gives 0.5, and a fade
            // toward a lower value gets a negative speed.
            _alphaSpeed = ( to - from ) / duration;
            // Runs once from Update, and clears IsFading before the caller's action so that action
            // can start another fade.
            _callback = () =>
            {
                if( hideAfterCallBack )
                {
                    gameObject.SetActive( false );
                }
                IsFading = false;
                if( callBackAction != null )
                {
                    callBackAction();
                }
            };
            IsFading = true;
        }
        else
        {
        }
    }

    public void FadeOutFadeIn( float fadeOutDuration, float fadeInDuration, Action inBetweenAction )
    {
        IsFadeOutComplete = false;
        SimpleFade( fadeOutDuration, 0.0f, 1.0f, false, () =>
        {
            if( inBetweenAction != null )
            {
                inBetweenAction();
            }
            IsFading = false;
            SimpleFade( fadeInDuration, 1.0f, 0.0f, true, () => 
            {
            } );
        } );
    }

    public void FadeOut( float fadeOutDuration, bool hideAfterCallback, Action onComplete )
    {
        SimpleFade( fadeOutDuration, 0.0f, 1.0f, hideAfterCallback, onComplete );
    }

    public void FadeIn( float fadeInDuration, bool hideAfterCallback, Action onComplete )
    {
        SimpleFade( fadeInDuration, 1.0f, 0.0f, hideAfterCallback, onComplete );
    }
}
