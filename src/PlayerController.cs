/*
 * Moves the ball up and down with its own speed value instead of physics. Each playing frame adds
 * gravity, clamps the fall to maxSpeed and translates the transform. A tap arrives through Lean
 * Touch's static tap event and calls Jump, which resets the speed to upSpeed and records where the
 * rise began. Once the ball is maxUpDistance above that point, its upward speed is damped to zero.
 * Trigger hits go to GameLogic only while the state is Playing.
 */
using UnityEngine;
using Lean.Touch;

public class PlayerController : MonoBehaviour {
    //是否具有重力
    public bool useGravity; 
    //重力大小
    public float gravity = -9.81f; 
    //上升速度
    public float upSpeed = 5f; 
    //下降最大速度
    public float maxSpeed = -10f; 
    [Header("每点击一次，小球上升的最大距离")]
    public float maxUpDistance = 1f;
    //是否能接受点击
    public bool canTap = true;
    //跳跃声音
    public AudioClip jumpSound;

    //当前速度
    private float currentSpeed; 
    //上升起始位置
    private float startUpPos;
    //是否在上升
    private bool isUping;
    //平滑减速的速度值
    private float dampSpeed;
    //游戏逻辑
    private GameLogic gameLogic;


    private void Start()
    {
        //监听点击
        LeanTouch.OnFingerTap += OnFingerTap;
        gameLogic = GameObject.Find("GameLogic").GetComponent<GameLogic>();
    }

    //游戏开始
    public void gameStart() {
        useGravity = true;
        isUping = false;
        // Starts the round with an upward push but with isUping false, so no rise cap applies;
        // with the defaults gravity alone stops it after about 5²/(2·9.81) ≈ 1.27 units.
        currentSpeed = upSpeed;
        dampSpeed = 0;
    }

    //游戏结束
    public void gameOver() {
        useGravity = false;
    }

    private void OnDestroy()
    {
        // The tap event is static, so without this it would keep calling a destroyed component.
        LeanTouch.OnFingerTap -= OnFingerTap;
    }

    void Update () {
        if (TheGame.Instance.CurrentState == GameState.Playing && useGravity)
        {
            //小球一直收到重力影响 
            currentSpeed = currentSpeed + gravity*Time.deltaTime;
            //设置下降最大速度值
            if (currentSpeed < maxSpeed)
            {
                currentSpeed = maxSpeed;
            }
            if (isUping)
            {
                //超出允许的上升范围
                if (transform.position.y - startUpPos > maxUpDistance)
                {
                    //让小球平滑停止上升
                    if (currentSpeed > 0)
                    {
                        currentSpeed = Mathf.SmoothDamp(currentSpeed, 0, ref dampSpeed, 0.1f);
                    }
                    else
                    {
                        isUping = false;
                    }
                }
            }
            //移动小球
            transform.Translate(0, currentSpeed * Time.deltaTime, 0);
        }
    }

    //点击屏幕
    void OnFingerTap(LeanFinger obj) {
        if (canTap) {
            Jump();
        }
	}

    //跳起来
    public void Jump()
    {
        //游戏进行中
        if (TheGame.Instance.CurrentState == GameState.Playing)
        {
            AudioManager.Instance.PlaySound(jumpSound);
            currentSpeed = upSpeed;
            isUping = true;
            dampSpeed = 0;
            startUpPos = transform.position.y;
        }
    }

    //碰撞
    private void OnTriggerEnter(Collider other)
    {
        //游戏进行中
        if (TheGame.Instance.CurrentState == GameState.Playing)
        {
            gameLogic.OnBallCollisionEnter(other);
        }
    }
}
