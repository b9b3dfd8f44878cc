/*
 * Turns Unity EventSystem pointer callbacks on this object into camera gestures and republishes
 * them through public Action fields that other components subscribe to. Down, up, enter, exit and
 * click events are forwarded directly. A click is dropped if a drag began since the last press.
 * During a drag, two touches are classed as a move or a pinch by comparing each finger's motion
 * against a stored baseline, one touch becomes a rotate, and with no touches the left mouse button
 * moves and the right one rotates. Scroll-wheel input is forwarded as a pinch.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class CameraEvents : MonoBehaviour, IScrollHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler, IPointerEnterHandler, IPointerClickHandler {

    /// <summary>
    /// Multiplied by the screen DPI to form the divisor that turns the change in squared finger
    /// distance (pixels squared) into the pinch amount, so larger values give smaller zoom steps.
    /// </summary>
    public float pinchRatio = 2500;

    public System.Action ActionDown;
    public System.Action ActionUp;
    public System.Action ActionExit;
    public System.Action ActionEnter;
    public System.Action< PointerEventData > ActionBeginDrag;
    public System.Action< PointerEventData > ActionDrag;
    public System.Action< PointerEventData > ActionEndDrag;
    public System.Action<PointerEventData> ActionClick;
    public System.Action< Vector2 > ActionMove;
    public System.Action< Vector2 > ActionRotate;
    public System.Action<float> ActionPinch;





    /// <summary>
    /// Set by OnBeginDrag and cleared by OnPointerDown, so a click that ends a drag is not reported
    /// through ActionClick.
    /// </summary>
    private bool isDrag = false;

    
    public void OnScroll( PointerEventData eventData ) {
        // Reads the legacy Input axis rather than eventData, and sends its raw value as the pinch
        // amount, so its sign decides the zoom direction.
        if( Input.GetAxis( "Mouse ScrollWheel" ) != 0 ) {
            OnPinch( Input.GetAxis( "Mouse ScrollWheel" ) );
        }
    }

    //执行拖动
    public void OnBeginDrag( PointerEventData eventData ) {
        isDrag = true;
        if( ActionBeginDrag != null )
            ActionBeginDrag( eventData );
    }

    //拖动结束
    public void OnEndDrag( PointerEventData eventData ) {
        // Clearing all four baselines makes the next two-finger drag start by recording fresh
        // positions instead of comparing against where the previous gesture ended.
        lastTouchPos1 = null;
        lastTouchPos2 = null;
        lastUpdateTouchPos1 = null;
        lastUpdateTouchPos2 = null;
        if( ActionEndDrag != null )
            ActionEndDrag( eventData );
    }

    /// <summary>
    /// Baseline touch positions for move detection. Null means the next two-finger frame only
    /// records them. PinchDetection nulls them each time it fires.
    /// </summary>
    private Vector2? lastTouchPos1 = null;
    private Vector2? lastTouchPos2 = null;

    // 移动检测
    private void MoveDetection( PointerEventData eventData ) {
        // First frame after a reset: store both fingers and emit nothing.
        if( lastTouchPos1 == null && lastTouchPos2 == null ) {
            lastTouchPos1 = Input.GetTouch( 0 ).position;
            lastTouchPos2 = Input.GetTouch( 1 ).position;
            return;
        }
        Vector2 currentPos1 = Input.GetTouch( 0 ).position;
        Vector2 currentPos2 = Input.GetTouch( 1 ).position;
        
        Vector2 direction1 = ( currentPos1 - lastTouchPos1.Value );
        Vector2 direction2 = ( currentPos2 - lastTouchPos2.Value );
        // A positive dot product means the fingers travel roughly the same way, so the gesture is
        // a pan. If one finger has not moved, its normalized direction is zero and the dot is 0,
        // so neither pan nor pinch fires. The baseline is kept, so motion accumulates until one of
        // them does.
        if( Vector2.Dot( direction1.normalized , direction2.normalized ) > 0 ) {
            // Average of both displacements, e.g. (10,0) and (6,2) give (8,1).
            Vector2 moveDir = ( direction1 + direction2 ) * 0.5f;
            OnMove( moveDir );
            lastTouchPos1 = Input.GetTouch( 0 ).position;
            lastTouchPos2 = Input.GetTouch( 1 ).position;
            // Resetting the pinch baseline keeps pan motion from later being measured as part of a
            // pinch.
            lastUpdateTouchPos1 = null;
            lastUpdateTouchPos2 = null;
        }
    }



    // 缩放检测检测
    private Vector2? lastUpdateTouchPos1 = null;
    private Vector2? lastUpdateTouchPos2 = null;

    private void PinchDetection( PointerEventData eventData ) {
        if( lastUpdateTouchPos1 == null && lastUpdateTouchPos2 == null ) {
            lastUpdateTouchPos1 = Input.GetTouch( 0 ).position;
            lastUpdateTouchPos2 = Input.GetTouch( 1 ).position;
            return;
        }
        Vector2 currentPos1 = Input.GetTouch( 0 ).position;
        Vector2 currentPos2 = Input.GetTouch( 1 ).position;
        Vector2 diractionLask = ( currentPos1 - lastUpdateTouchPos1.Value );
        Vector2 diractionNow = ( currentPos2 - lastUpdateTouchPos2.Value );
        // Fingers moving in opposite directions count as a pinch.
        if( Vector2.Dot( diractionLask.normalized , diractionNow.normalized ) < 0 ) {

            float distanceDelta = 0.0f;
            if( Screen.dpi != 0 ) {
                // Example: fingers going from 100 to 110 px apart give 12100 - 10000 = 2100. At
                // 160 dpi that is 2100 / (2500 × 160) ≈ 0.0053, positive when spreading.
                distanceDelta = GetDistanceDelta( currentPos1 , currentPos2 ) / ( pinchRatio * Screen.dpi );
            } else {
                // When the platform reports a dpi of 0, the fixed value 260 is used in its place.
                distanceDelta = GetDistanceDelta( currentPos1 , currentPos2 ) / ( pinchRatio * 260 );
                Debug.Log("distance="+ distanceDelta+ " Screen.dpi=" + Screen.dpi+ " pinchRatio="+pinchRatio);
            }
            OnPinch( distanceDelta );
            lastUpdateTouchPos1 = Input.GetTouch( 0 ).position;
            lastUpdateTouchPos2 = Input.GetTouch( 1 ).position;
            // Resets the move baseline so the pinch is not later measured as a pan.
            lastTouchPos1 = null;
            lastTouchPos2 = null;
        }
    }
   
    //执行拖动
    public void OnDrag( PointerEventData eventData ) {
        if( ActionDrag != null )
            ActionDrag( eventData );
        if( !Input.multiTouchEnabled) {
            Input.multiTouchEnabled = true;
        }

        // Both detectors run on every two-finger frame. Each resets the other's baseline only when
        // it fires.
        switch( Input.touchCount ) {
            case 2:
                MoveDetection( eventData );
                PinchDetection( eventData );
                break;
            case 1:
                // 旋转
                OnRotate(eventData.delta);
                break;
            // With no touches the drag comes from a mouse. Pointer id -1 (left button) pans and -2
            // (right button) rotates, both using the per-event pixel delta.
            case 0:
                // 飞行
                if ( eventData.pointerId == -1)
                    OnMove( eventData.delta);
                
                if( eventData.pointerId == -2 )
                    OnRotate( eventData.delta );
                break;
            default:
                Debug.Log( "Input.touchCount number > 2" );
                break;
        }
    }

    public void OnRotate( Vector2 data ) { if( ActionRotate != null ) ActionRotate( data ); }

    public void OnMove( Vector2 data ) { if( ActionMove != null ) ActionMove( data ); }

    public void OnPinch( float PinchSize ) { if( ActionPinch != null ) ActionPinch( PinchSize ); }

    /// <summary>
    /// Returns the squared current distance minus the squared baseline distance, in pixels squared,
    /// or 0 when no baseline exists. Positive means spreading, negative means closing.
    /// </summary>
    private float GetDistanceDelta( Vector2 pos1 , Vector2 pos2 ) {
        if(lastUpdateTouchPos1==null && lastUpdateTouchPos2 == null ) {
            return 0;
        }
        float distanceNow = ( pos2 - pos1 ).sqrMagnitude;
        float distanceLast = ( lastUpdateTouchPos1-lastUpdateTouchPos2 ).Value.sqrMagnitude;
        return distanceNow - distanceLast;
    }




    //触发按下
    public void OnPointerDown( PointerEventData eventData ) {
        isDrag = false;
        if( ActionDown != null )
            ActionDown();
    }

    //触发抬起
    public void OnPointerUp( PointerEventData eventData ) {
        if( ActionUp != null )
            ActionUp();
    }

    //触发退出
    public void OnPointerExit( PointerEventData eventData ) {
        if( ActionExit != null )
            ActionExit();
    }

    //触发进入
    public void OnPointerEnter( PointerEventData eventData ) {
        if( ActionEnter != null )
            ActionEnter();
    }

    //触发点击
    public void OnPointerClick( PointerEventData eventData ) {
        if( ActionClick != null && !isDrag)
            ActionClick( eventData );
    }
}
