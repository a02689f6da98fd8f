/*
 * Player character. Each frame it reads the cross-platform axes to move and turn, and UI button
 * callbacks set the Animator's attack and jump flags and swap the weapon between hip and hand. It
 * also holds the player's money, loaded from ES2 or starting at 100. When health reaches 0 it
 * flags death and shows the manager's menu.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class VikingController : MonoBehaviour
{
    /// <summary>
    /// Static, so every instance shares the Animator of whichever instance started last.
    /// </summary>
    static Animator anim;
    public GameObject hipsWeapon;
    public GameObject handWeapon;
    /// <summary>
    /// Cleared through setIsActive to stop movement input.
    /// </summary>
    bool isActive;
    public float speed = 5f;
    public float rspeed = 75f;
    Rigidbody rb;
    float distToGround;
    public ManagerScript manager;
    public BS_Marker_Manager marker;
    [SerializeField] private GameObject[] shield;
    AudioSource buttonsSounds;
    [SerializeField] private AudioClip jump;
    [SerializeField] private AudioClip slash;
    [SerializeField] private AudioClip sword;
    public float money;
    public void setIsActive(bool state)
    {
        isActive = state;
    }
    void Start()
    {
        // Marks first launch; SaveGame later writes false.
        if (!ES2.Exists("FirstOpen"))
        {
            ES2.Save<bool>(true, "FirstOpen");
        }
        anim = GetComponent<Animator>();
        handWeapon.SetActive(false);
        isActive = true;
        if(ES2.Exists("Money"))
        {
            money = ES2.Load<float>("Money");
        }
        else money = 100;
        anim.SetBool("IsDead", false);
        rb = GetComponent<Rigidbody>();
        // Half the collider's height, used by IsGrounded.
        distToGround = GetComponent<Collider>().bounds.extents.y;
        buttonsSounds = GetComponent<AudioSource>();

    }

    // Update is called once per frame
    void Update()
    {
        // Once IsDead is set, movement and the death check stop running.
        if (anim.GetBool("IsDead") == false && isActive )
        {
            float turn = CrossPlatformInputManager.GetAxis("Horizontal") * rspeed ;
            float move = CrossPlatformInputManager.GetAxis("Vertical") * speed ;
            
            // Scaling by deltaTime makes speed per second: with speed 5 and full forward input at
            // 60 fps, each frame moves about 0.083 units.
            move *= Time.deltaTime;
            turn *= Time.deltaTime;

            transform.Translate(0, 0, move);
            transform.Rotate(0, turn, 0);
            // Speed receives the distance moved this frame, not the per-second speed.
            anim.SetFloat("Speed", move);
            if (move != 0)
            {
                anim.SetBool("IsWalking", true);
            }
            else anim.SetBool("IsWalking", false);
            if (GetComponent<BS_Main_Health>()._health <= 0)
            {
                anim.SetBool("IsDead", true);
                manager.menu.SetActive(true);
            }
        }
    }
    bool IsGrounded()
    {
        // Casts down from the transform's position to 0.1 beyond distToGround.
        return Physics.Raycast(transform.position, -Vector3.up, distToGround + 0.1f);
    }
    public void PlaySlash()
    {

        buttonsSounds.PlayOneShot(slash);
    }
    public void PlaySword()
    {

        buttonsSounds.PlayOneShot(sword);
    }
    public void onClick()
    {
        anim.SetBool("IsAttacking", true);
    }
    public void onRelease()
    {
        anim.SetBool("IsAttacking", false);
    }
    public void onClickJump()
    {
        anim.SetBool("IsJumping", true);
        // IsJumping is set even in the air; the upward force and sound come only when grounded.
        if (IsGrounded())
        {
            rb.AddForce(0f, 100f, 0f);
            buttonsSounds.PlayOneShot(jump);
        }
    }
    public void onReleaseJump()
    {
        anim.SetBool("IsJumping", false);
    }

    void onClickDelay()
    {
        // Moves the weapon into the hand and enables the markers whose _damage the shop sets;
        // onReleaseDelay undoes both.
        hipsWeapon.SetActive(false);
        handWeapon.SetActive(true);
        marker.EnableMarkers();
        
    }
    void onReleaseDelay()
    {
        hipsWeapon.SetActive(true);
        handWeapon.SetActive(false);
        marker.DisableMarkers();
    }
    
}
