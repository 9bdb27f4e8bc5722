/*
 * Moves a ball by hand in FixedUpdate along its transform.up, and casts NumOfRays rays from the
 * RayPoint transforms each step. A hit on a wall or block reflects the direction and sends
 * "OnRaycast" with atk to the hit object. A hit on "WallButtom" records the shared drop point once
 * and switches to move2placement. In that mode the ball slides to the drop point x at height 0.75
 * and decrements mGameData.BallNum when it arrives. totalCollider remembers the last collider
 * handled, so the same collider is not handled twice in a row. Moving and arrival reset it to the
 * ball's own collider.
 */
using UnityEngine;

public class BaseBall : MonoBehaviour
{

    public float MovingForce;
    private Vector3 StartPoint;
    private Vector3 Origin;
    /// <summary>
    /// This field is the loop counter in OnRaycasting, so its value after a step is the index of
    /// the ray that returned.
    /// </summary>
    private int i;

    private RaycastHit HitInfo;

    private float _LengthOfRay;
    public float DistanceBetweenRays;

    [SerializeField]
    private Vector2 DirectionVec2;

    private Ray ray;

    public CircleCollider2D mcollider;
    private BezierBase bezierBase;

    [SerializeField]
    private Collider2D totalCollider;

    [SerializeField]
    private bool goMoveing;
    [SerializeField]
    private bool move2placement;

    private bool isUsed;
    public int ID;

    private int atk = 1;

    /// <summary>
    /// Offset from the ball to the last hit point; the next move step adds it once.
    /// </summary>
    private Vector3 RefPoint = Vector3.zero;

    #region 新方法
    public Vector3 BallOrigin
    {
        get
        {
            return Origin;
        }
    }

    public float LengthOfRay
    {
        get
        {
            return _LengthOfRay;
        }
    }

    public Vector2 BallDir
    {
        get
        {
            return DirectionVec2;
        }
    }

    public BezierBase Bezier
    {
        get
        {
            return bezierBase;
        }
    }

    public int Attack
    {
        get
        {
            return atk;
        }

        set
        {
            atk = value;
        }
    }

    private SpriteRenderer sprite;
    private Color hightColor;
    private Color DefineColor;

    public Transform[] RayPoint;

    #endregion

    private bool hasRefPoint;

    public int NumOfRays = 10;


    private void Awake()
    {
        sprite = transform.Find("Sprite").GetComponent<SpriteRenderer>();

        bezierBase = GetComponent<BezierBase>();

        mcollider = GetComponent<CircleCollider2D>();

        // The ray length is 3.1 times the collider's vertical half-extent; for example, an extent
        // of 0.1 gives rays 0.31 long.
        _LengthOfRay = 3.1f * mcollider.bounds.extents.y;

        totalCollider = mcollider;

        // This spreads the ray spacing across the horizontal half-extent; with 10 rays and an
        // extent of 0.09, the spacing is 0.01.
        DistanceBetweenRays = mcollider.bounds.extents.x / (NumOfRays - 1);

        DefineColor = sprite.color;
        // Highlight tint applied by DoubleBuff; DefineColor keeps the sprite's starting color for
        // RemoveDoubleBuff.
        hightColor = new Color(1f, 216f / 255f, 220f / 255f, 255f / 255f);
    }

    private void Start()
    {
        
    }

    //让小球开始移动
    public void Moving()
    {
        goMoveing = true;

        totalCollider = mcollider;
    }

    public void StopMoving()
    {
        goMoveing = false;
    }

    public bool IsHasDoubleBuff;

    public void DoubleBuff()
    {
        // Attack stays 1 here; the buff changes the sprite scale from 0.22 to 0.33, tints it and
        // sets the flag.
        Attack = 1;
        sprite.transform.localScale = Vector3.one * 0.33f;
        sprite.color = hightColor;
        IsHasDoubleBuff = true;
    }

    public void RemoveDoubleBuff()
    {
        Attack = 1;
        sprite.transform.localScale = Vector3.one * 0.22f;
        sprite.color = DefineColor;
        IsHasDoubleBuff = false;
    }

    public void SetDirectionVec2(Vector2 value)
    {
        Vector2 refDir = value.normalized;
        // The direction is stored as a rotation, then DirectionVec2 is read back from the
        // transform, so it is unit length and matches the ball's facing.
        Vector3 _normal = Quaternion.FromToRotation(Vector3.up, refDir).eulerAngles;
        transform.localRotation = Quaternion.Euler(_normal);
        DirectionVec2 = transform.TransformDirection(Vector3.up);
       
    }

    //设置落盘位置
    private bool MovingPosition;

    public void SetMove2placement(bool value)
    {
        move2placement = value;
    }


    private void FixedUpdate()
    {

        if (goMoveing)
        {

            if (!move2placement)
            {
                // The ball only moves on steps where no ray handled a hit; a hit step only turns
                // the ball.
                if (!OnRaycasting())
                {
                    //移动
                    if (hasRefPoint)
                    {
                        hasRefPoint = false;
                        // This step is used once after a bounce: it moves by speed times dt plus
                        // RefPoint, which pulls the ball back to the hit point before it travels
                        // on.
                        transform.localPosition += transform.up * MovingForce * Time.smoothDeltaTime + RefPoint;
                    }
                    else
                    {
                        // A lerp from p to p + up*F with t = dt gives p + up*F*dt; for example, F
                        // = 10 and dt = 0.02 moves 0.2 units.
                        transform.localPosition = Vector3.Lerp(transform.localPosition, transform.localPosition + transform.up * MovingForce, Time.smoothDeltaTime);
                    }

                    //限制小球在屏幕内移动
                    transform.position = new Vector3(
                        Mathf.Clamp(transform.position.x, -0.3f, 5.3f),
                        Mathf.Clamp(transform.position.y, 0, 8),
                        0f
                    );
                }
            }
            else
            {
                Vector2 tPos = transform.position;
                // The target is the drop point's x at a fixed height of 0.75.
                if (tPos != new Vector2(mGameData.dropPoint.x,0.75f))
                {
                    // Each step covers 20*dt of the remaining distance; for example, dt = 0.02
                    // moves 40% of the way.
                    transform.position = Vector3.Lerp(transform.position, new Vector2(mGameData.dropPoint.x, 0.75f), Time.deltaTime * 20f);

                    // After the ball arrives, the outer check fails, so BallNum drops only once
                    // per landing.
                    if (transform.position == new Vector3(mGameData.dropPoint.x, 0.75f, 0f))
                    {

                        mGameData.BallNum--;
                        totalCollider = mcollider;
                    }
                }


            }
        }
    }

    private void LateUpdate()
    {
       
    }

    // Update is called once per frame
    void Update()
    {

    }

    //检测碰撞
    private bool OnRaycasting()
    {
        if (!goMoveing)
        {
            return false;
        }



        // Rays are tested in index order, and the method returns on the first hit it handles.
        for (i = 0; i < NumOfRays; i++)
        {

            Origin = RayPoint[i].position;

            ray = new Ray(Origin, DirectionVec2);
            Debug.DrawRay(Origin, DirectionVec2, Color.blue);


            RaycastHit2D hit = Physics2D.Raycast(Origin, ray.direction, LengthOfRay, (1 << 9) | (1 << 10) | (1 << 12));
            // While totalCollider is still the ball's own collider, just after launch or a
            // landing, only ray index 1 can start a reaction. Hits on other rays fall through, and
            // the loop goes on.
            if (hit.collider != null && totalCollider.Equals(mcollider))
            {

                if (i == 1)
                {
                    totalCollider = hit.collider;
                    if (hit.collider.name.Equals("WallButtom"))
                    {
                        // hasDropPoint lets only the first ball to reach the bottom set the drop
                        // point. x is clamped to 0 through 2.6 plus the map root x, and y to 0
                        // through 1.
                        if (mGameData.hasDropPoint)
                        {

                            mGameData.dropPoint = new Vector2(

                                Mathf.Clamp(hit.point.x, 0f, 2.6f + GameController._instance.mapRoot.transform.position.x),
                                Mathf.Clamp(hit.point.y, 0f, 1f));

                            mGameData.hasDropPoint = false;
                        }
                        move2placement = true;
                    }
                    else
                    {
                        //---反射开始
                        Vector2 AB = hit.point - new Vector2(Origin.x, Origin.y);
                        // AB runs from the ray origin to the hit point; it is mirrored about the
                        // surface normal to give the new heading.
                        Vector2 AC = Vector2.Reflect(AB, hit.normal);

                        Vector3 _normal = Quaternion.FromToRotation(Vector3.up, AC.normalized).eulerAngles;
                        transform.localRotation = Quaternion.Euler(_normal);
                        DirectionVec2 = transform.TransformDirection(Vector3.up);

                        // The ball's attack value is passed by message, so the object needs an
                        // OnRaycast method to react.
                        hit.collider.gameObject.SendMessage("OnRaycast", atk);

                        RefPoint = new Vector3(hit.point.x, hit.point.y, 0f) - transform.position;
                        hasRefPoint = true;
                    }
                    Debug.DrawRay(hit.point, hit.normal, Color.yellow);
                    return true;
                }
            }
            else if (hit.collider != null && !hit.collider.Equals(totalCollider))
            {
                // This collider is now skipped by this branch until a different collider is hit.
                totalCollider = hit.collider;
                if (hit.collider.name.Equals("WallButtom"))
                {
                    if (mGameData.hasDropPoint)
                    {

                        mGameData.dropPoint = new Vector2(

                            Mathf.Clamp(hit.point.x, 0f, 2.6f + GameController._instance.mapRoot.transform.position.x),
                            Mathf.Clamp(hit.point.y, 0f, 1f));

                        mGameData.hasDropPoint = false;
                    }
                    // Once move2placement is set, FixedUpdate stops raycasting and starts sliding
                    // the ball to the drop point.
                    move2placement = true;
                }
                else
                {
                    //---反射开始
                    Vector2 AB = hit.point - new Vector2(Origin.x, Origin.y);
                    Vector2 AC = Vector2.Reflect(AB, hit.normal);

                    Vector3 _normal = Quaternion.FromToRotation(Vector3.up, AC.normalized).eulerAngles;
                    transform.localRotation = Quaternion.Euler(_normal);
                    DirectionVec2 = transform.TransformDirection(Vector3.up);

                    hit.collider.gameObject.SendMessage("OnRaycast", atk);
                    // If the reflected direction is exactly up or exactly left, 0.2 degrees are
                    // subtracted from the x and y Euler angles, and DirectionVec2 is read back
                    // again.
                    if (DirectionVec2 == Vector2.up || DirectionVec2 == Vector2.left)
                    {
                        transform.localRotation = Quaternion.Euler(_normal - new Vector3(0.2f, 0.2f, 0f));
                        DirectionVec2 = transform.TransformDirection(Vector3.up);

                    }
                    else
                    {
                        Debug.DrawRay(hit.point, hit.normal, Color.yellow);
                    }

                }

                return true;
            }

        }

        return false;
    }
}
