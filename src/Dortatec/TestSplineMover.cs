/*
 * Places a DortatecCamera on this object at a fraction of the way along a level's Bezier spline,
 * every frame, in edit mode as well as play mode. Spline looks up the BezierSplineComponent on
 * levelSpline each time it is read. During play, UpdateSplinePercentFromInput turns a speed in
 * spline distance per second into a new fraction before Update positions the camera. splinePercent
 * is the only state the two methods share.
 */
using UnityEngine;

namespace Dortatec
{
  [ExecuteInEditMode]
  public class TestSplineMover : MonoBehaviour
  {
    public LevelSpline levelSpline = null;
    [Range(0, 1)]
    public float splinePercent = 0.5f;

    public float moveSpeed = 10f;
    public float fastMoveSpeed = 25f;
    
    private const float HORIZONTAL_TOUCH_PERCENT = .3f;

    public BezierSplineComponent Spline
    {
      get
      {
        // With no level spline assigned, Spline is null and SplineLength reports 0.
        if( levelSpline == null )
        {
          return null;
        }

        BezierSplineComponent spline = levelSpline.GetComponent<BezierSplineComponent>();
        return spline;
      }
    }

    public float SplineLength
    {
      get
      {
        BezierSplineComponent spline = Spline;
        if( spline == null )
        {
          return 0;
        }
        return spline.Spline.Length;
      }
    }

    /// <summary>
    /// Places the camera at splinePercent along the level spline each frame; it needs both a spline
    /// and a DortatecCamera on this object.
    /// </summary>
    private void Update()
    {

      BezierSplineComponent spline = Spline;
      if( spline == null )
      {
        return;
      }

      DortatecCamera dortatecCamera = gameObject.GetComponent<DortatecCamera>();
      if( dortatecCamera == null )
      {
        return;
      }

      if( Application.isPlaying )
      {
        UpdateSplinePercentFromInput();
      }

      // The iterator is given the spline's transform and reset to the start, so the percent is
      // measured from the spline's beginning.
      BaseSpline.SplineIterator iterator = spline.Spline.GetIterator();
      iterator.SetTransform( spline.transform );
      iterator.Reset();
      iterator.SetOffsetPercent( splinePercent );
      Vector3 pos = iterator.GetPosition();

      // The camera is placed by the static UpdateCamera, using this object's camera, focal point
      // and offset together with the spline position.
      DortatecCamera.UpdateCamera( dortatecCamera.mainCamera, dortatecCamera.focalPoint, dortatecCamera.offset, pos );
    }

    private void UpdateSplinePercentFromInput()
    {
      bool moveLeft = false;
      bool moveRight = false;
      bool moveFast = false;

      if( Input.GetKey( KeyCode.RightShift ) || Input.GetKey( KeyCode.LeftShift ) )
      {
        moveFast = true;
      }
      
      // When both flags agree, whether both are set or neither is, there is no direction, so the
      // fraction stays unchanged.
      if( moveLeft == moveRight )
      {
        return;
      }

      BezierSplineComponent spline = Spline;
      if( spline == null )
      {
        return;
      }

      // The offset is a distance along the spline, not a fraction; for example, moveSpeed 10 and
      // deltaTime 0.02 give 0.2 units, or -0.2 when moving left.
      float offset = ( moveFast ? fastMoveSpeed : moveSpeed ) * Time.deltaTime;
      offset *= ( moveLeft ? -1 : 1 );

      BaseSpline.SplineIterator iterator = spline.Spline.GetIterator();
      iterator.SetTransform( spline.transform );
      iterator.Reset();
      iterator.SetOffsetPercent( splinePercent );

      // The current fraction is turned into a distance, the offset is added, and the iterator is
      // reset and set by distance so the result can be read back as a fraction.
      float newOffset = iterator.GetOffset() + offset;

      iterator.Reset();
      iterator.SetOffset( newOffset );
      splinePercent = iterator.GetOffsetPercent();
    }
  }
}
