/*
 * A ball driven by Rigidbody2D physics. Moving makes the body dynamic and sets its velocity to
 * DirectionVec2, and OnCollisionEnter2D handles each contact. In NewType collision mode, side rays
 * from FixedUpdate pick which blocks take damage. In OldType mode, every non-bottom collider gets
 * an "OnRaycast" message. ChangeVert records the drop point when the ball hits "WallButtom", and
 * it nudges near-flat velocities so the ball keeps moving steeply. Update slides the ball to the
 * drop point and records lastVelocity.
 */
using UnityEngine;



public class RigdiBall : MonoBehaviour
{

    public float MovingForce;
    /// <summary>
    /// Speed magnitude: SetDirectionVec2 resets it to MovingForce, OnSlowSpeed lowers it, and
    /// ChangeVert rescales velocity to it.
    /// </summary>
    private float CurrentForce;

    [SerializeField]
    private Vector2 DirectionVec2;

    public Collider2D mcollider;
    private Collider2D totalCollider;

    [SerializeField]
    private bool goMoveing;
    [SerializeField]
    private bool move2placement;

    [SerializeField]
    private bool isDestory;

    public int ID;
    [HideInInspector]
    public SpriteRenderer sprite;
    private Color hightColor;
    private Color DefineColor;

    private Vector3 RefPoint = Vector3.zero;

    public Transform[] RayPoint;

    private bool hasRefPoint;

    private Rigidbody2D _rigidbody;

    public bool IsHasDoubleBuff;

    [SerializeField]
    private bool isInHasCollider;

    private BezierBase bezierBase;

    private Vector3 Origin;

    public Collider2D _CircleCollider;
    public Collider2D _CircleTrigger;

    public Transform _BallPoint0;
    public Transform _BallPoint1;

    public Transform[] points;
    public Vector2[] dir;
    private Vector2 speedDir;
    private bool isCollision;

    private int atk = 1;
    private float Length = 10f;
    /// <summary>
    /// The last velocity seen in Update while shooting; the "WallTop" correction reflects it.
    /// </summary>
    private Vector2 lastVelocity = Vector2.zero;

    public Vector2 BallDir
    {
        get
        {
            return DirectionVec2;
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

    public BezierBase Bezier
    {
        get
        {
            return bezierBase;
        }
    }

    public Vector3 BallOrigin
    {
        get
        {
            return Origin;
        }
    }

    private void Awake()
    {
        sprite = transform.Find("Sprite").GetComponent<SpriteRenderer>();

        bezierBase = GetComponent<BezierBase>();

        mcollider = GetComponent<Collider2D>();

        _rigidbody = GetComponent<Rigidbody2D>();

        DefineColor = sprite.color;
        hightColor = new Color(1f, 216f / 255f, 220f / 255f, 255f / 255f);

        totalCollider = mcollider;

        // This depends on component order: the first Collider2D is treated as the solid collider
        // and the second as the trigger, so the object needs at least two.
        _CircleCollider = GetComponents<Collider2D>()[0];
        _CircleTrigger = GetComponents<Collider2D>()[1];
    }

    public bool GetIsDestory()
    {
        return isDestory;
    }
    
    private bool isFirst;

    private Ray rayL;
    private Ray rayR;
    private RaycastHit2D hitL;
    private RaycastHit2D hitR;

    //让小球开始移动
    public void Moving()
    {
        isFirst = true;

        goMoveing = true;

        SetMove2placement(false);
        _rigidbody.isKinematic = false;
        totalCollider = mcollider;

        // DirectionVec2 already carries the speed from SetDirectionVec2, so that call must come
        // before Moving.
        _rigidbody.velocity = DirectionVec2;

        lastVelocity = _rigidbody.velocity;

        hasRefPoint = true;

        mcollider.enabled = true;
    }

    public void StopMoving()
    {
        goMoveing = false;

        move2placement = false;
        mcollider.enabled = false;
        _rigidbody.velocity = Vector2.zero;
        isFirst = true;
        // Kinematic with zero velocity keeps physics from moving the ball while it is idle.
        _rigidbody.isKinematic = true;
    }

    public void DoubleBuff()
    {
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
        CurrentForce = MovingForce;

        // For example, MovingForce 8 and value (3,4) give (4.8, 6.4).
        DirectionVec2 = CurrentForce * value.normalized;
    }

    public void OnSlowSpeed()
    {
        
        // Calls compound: two calls give 0.81 of the speed. Each scheduled callback restores the
        // full MovingForce, however many slowdowns happened.
        CurrentForce *= 0.9f;

        GameController._instance.mLogicScheduler.Schedule(()=> 
            {
                CurrentForce = MovingForce;
            },1f);
           
        
    }

    public void SetMove2placement(bool value)
    {
        move2placement = value;
    }

    public void SetDestory()
    {
        isDestory = true;
    }

    private void Update()
    {
        // While returning to the drop point, velocity is zeroed and the body made kinematic, so
        // physics does not fight the lerp.
        if(goMoveing && move2placement)
        {
            _rigidbody.velocity = Vector2.zero;
            _rigidbody.isKinematic = true;
            Vector2 tPos = transform.position;
            if (tPos != new Vector2(mGameData.dropPoint.x, 0.75f))
            {
                transform.position = Vector3.Lerp(transform.position, new Vector2(mGameData.dropPoint.x, 0.75f), Time.deltaTime * 20f);

                // On exact arrival, the slide ends and BallNum drops once for this ball.
                if (transform.position == new Vector3(mGameData.dropPoint.x, 0.75f, 0f))
                {
                    //-------------
                    move2placement = false;
                    
                    mGameData.BallNum--;
                    totalCollider = mcollider;
                    //-------------
                }
            }
        }

        // lastVelocity is only refreshed during battle while the gun is shooting.
        if(mGameData.OnBattle && GameController._instance.mapRoot.shootGun.isShooting && !isCollision)
        {
            lastVelocity = _rigidbody.velocity;
        }
    }

    private void UpdateRayHit(
        float RayLength = .5f,
        int Layer = 8704)
    {
        // The ball is turned to face its velocity, so the side ray points move with it.
        transform.up = _rigidbody.velocity;

        // Each ray is the velocity with x shifted by 2.5, and the side swaps when moving down. For
        // example, velocity (1,3) gives rayL (-1.5,3) and rayR (3.5,3), while (1,-3) gives rayL
        // (3.5,-3) and rayR (-1.5,-3).
        rayL = new Ray(transform.position,
            new Vector2(_rigidbody.velocity.y >= 0 ? _rigidbody.velocity.x - 2.5f : _rigidbody.velocity.x + 2.5f, _rigidbody.velocity.y));

        rayR = new Ray(transform.position,
            new Vector2(_rigidbody.velocity.y >= 0 ? _rigidbody.velocity.x + 2.5f : _rigidbody.velocity.x - 2.5f, _rigidbody.velocity.y));


        hitL = Physics2D.Raycast(_BallPoint0.position, rayL.direction, RayLength, Layer);
        hitR = Physics2D.Raycast(_BallPoint1.position, rayR.direction, RayLength, Layer);
    }

    private void FixedUpdate()
    {
        if(GameController._instance._CollisionController._CollisionType == CollisionControllerTest.CollisionType.NewType)
        {
            // In NewType mode, the rays are refreshed every physics step, so CheckHit uses the
            // latest hits when a collision fires.
            UpdateRayHit(.5f, 8704);
        }
        
    }

    bool has_collider_enter2d;

    private void OnCollisionEnter2D(Collision2D other)
    {
        if(GameController._instance._CollisionController._CollisionType == CollisionControllerTest.CollisionType.NewType)
        {
            Debug.DrawRay(_BallPoint0.position, rayL.direction, Color.red);
            Debug.DrawRay(_BallPoint1.position, rayR.direction, Color.red);

            // CheckHit uses the hits from the last FixedUpdate; the rays are then recast with
            // length 0.08, replacing hitL and hitR.
            CheckHit();
            hitL = Physics2D.Raycast(_BallPoint0.position, rayL.direction, 0.08f, 8704);
            hitR = Physics2D.Raycast(_BallPoint1.position, rayR.direction, 0.08f, 8704);
        }


        if(other.collider.tag!="Prop")
        {
            isCollision = true;
        }

        if(isCollision)
        {
            isCollision = false;
        }

        // ChangeVert runs in both collision modes.
        ChangeVert(other);
        
    }

    

    private void CheckHit()
    {
        // When both rays hit the same collider, only the ray chosen by the sign of x velocity
        // deals damage, so one block takes a single hit.
        if (hitL.collider != null && hitR.collider != null)
        {
            if (hitL.collider == hitR.collider)
            {
                if ((_rigidbody.velocity.x >= 0 ? hitL : hitR).collider.GetComponent<ChunkCollider>() != null)
                {
                    ChunkCollider cd = (_rigidbody.velocity.x > 0 ? hitL : hitR).collider.GetComponent<ChunkCollider>();
                    cd.OnRaycast(Attack);
                }
            }
        }

        // When the rays hit different colliders, each one that has a ChunkCollider takes damage on
        // its own.
        if (hitL.collider != null && hitL.collider != hitR.collider)
        {
            if (hitL.collider.GetComponent<ChunkCollider>() != null)
            {
                ChunkCollider cd = hitL.collider.GetComponent<ChunkCollider>();
                cd.OnRaycast(Attack);
            }
        }
        if (hitR.collider != null && hitR.collider != hitL.collider)
        {
            if (hitR.collider.GetComponent<ChunkCollider>() != null)
            {
                ChunkCollider cd = hitR.collider.GetComponent<ChunkCollider>();
                cd.OnRaycast(Attack);
            }
        }
    }

    private void ChangeVert(Collision2D other)
    {
        if (goMoveing && !move2placement)
        {
            if (other.collider.name.Equals("WallButtom"))
            {
                // The first ball to reach the bottom sets the shared drop point, with the same
                // clamps: x from 0 to 2.6 plus the map root x, and y from 0 to 1.
                if (mGameData.hasDropPoint)
                {
                    mGameData.dropPoint = new Vector2(
                        Mathf.Clamp(other.contacts[0].point.x, 0f, 2.6f + GameController._instance.mapRoot.transform.position.x),
                        Mathf.Clamp(other.contacts[0].point.y, 0f, 1f));
                    mGameData.hasDropPoint = false;
                }

                move2placement = true;
            }
            else
            {
                if(isFirst)
                {
                    isFirst = false;
                }
                
                // In OldType mode, damage is sent by message to whatever was hit, except the
                // bottom wall.
                if(GameController._instance._CollisionController._CollisionType == CollisionControllerTest.CollisionType.OldType)
                {
                    other.collider.gameObject.SendMessage("OnRaycast", atk);
                }
                
                
            }


        }

        // These steps run only when vertical speed is within -0.1 to 0.1, meaning the ball is
        // moving almost flat.
        if (_rigidbody.velocity.y > -0.1f)
        {
            if (_rigidbody.velocity.y < 0.1f)
            {

		        if (other.collider.name.Equals("WallButtom"))
                {
                    // This pushes the ball upward. For example, velocity (8, 0.05) becomes (8,
                    // 0.35), then it is rescaled to length CurrentForce.
                    DirectionVec2 = _rigidbody.velocity;
                    DirectionVec2 += Vector2.up * 0.3f;
                    _rigidbody.velocity = DirectionVec2.normalized * CurrentForce;
                }

		        else if (other.collider.name.Equals("WallTop"))
                {
                    DirectionVec2 = _rigidbody.velocity;
                    // At the top wall, the reflected unit of the last direction is subtracted,
                    // which steers the ball away from the wall.
                    Vector2 refVec = Vector2.Reflect(lastVelocity.normalized, other.contacts[0].normal);
                    DirectionVec2 -= refVec.normalized;
                    _rigidbody.velocity = DirectionVec2.normalized * CurrentForce;
                }

		#region old ball
		else {
			// Any other collider pushes the ball downward by 0.5 before rescaling.
			DirectionVec2 = _rigidbody.velocity;
			DirectionVec2 -= Vector2.up * 0.5f;
			_rigidbody.velocity = DirectionVec2.normalized * CurrentForce;
		}
        #endregion

            }


        }

        // These steps run only when horizontal speed is within -0.1 to 0.1, meaning the ball is
        // moving almost straight up or down.
        if (_rigidbody.velocity.x > -0.1f)
        {
            if (_rigidbody.velocity.x < 0.1f)
            {

		if (other.collider.name.Equals("WallLeft")) {
                    DirectionVec2 = _rigidbody.velocity;
                    // Subtracting Vector2.left adds +0.35 to x, pushing the ball right, away from
                    // the left wall.
                    DirectionVec2 -= Vector2.left * 0.35f;
                }
			
		else if (other.collider.name.Equals("WallRight")) {
                    DirectionVec2 = _rigidbody.velocity;
                    // Adding Vector2.left pushes the ball left, away from the right wall.
                    DirectionVec2 += Vector2.left * 0.35f;
                }
			
		#region old ball
		else {
			DirectionVec2 = _rigidbody.velocity;
			DirectionVec2 -= Vector2.left * 0.35f;
		}
		#endregion

                // After any of the three nudges, the speed is restored to CurrentForce, so the
                // corrections change direction only.
                _rigidbody.velocity = DirectionVec2.normalized * CurrentForce;
              
                
            }
        }

        
    }
}
