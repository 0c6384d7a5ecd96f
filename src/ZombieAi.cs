/*
 * Chases the player when they are within detectionDistance but not closer than 0.9, and sets the
 * run animation to match. It also faces the player by flipping its X scale. Positions cached in
 * each Update are reused by the collision handler. Touching the player nudges the zombie away, and
 * touching anything else makes it jump if the player is level with it or higher.
 */
using UnityEngine;
using Random = System.Random;

public class ZombieAi : MonoBehaviour
{

    [SerializeField]
    private float speed;
    [SerializeField]
    private float jumpForce;
    [SerializeField]
    private int damage;

    [Header("AI")]
    [SerializeField]
    private float detectionDistance;


    private Transform player;
    private Rigidbody2D rb;

    private float playerPosX, playerPosY, selfPosX, selfPosY;
    private Animator animator;



    private void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();
        rb = gameObject.GetComponent<Rigidbody2D>();
        animator = gameObject.GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        playerPosX = player.position.x;
        playerPosY = player.position.y;
        selfPosX = transform.position.x;
        selfPosY = transform.position.y;
        

        // Straight-line distance: a gap of 3 across and 4 up gives 5.
        float distance = Mathf.Sqrt(Mathf.Pow(playerPosX - selfPosX, 2) + Mathf.Pow(playerPosY - selfPosY, 2));

        // The 0.9 lower bound stops the approach short of the player instead of overlapping them.
        if (distance <= detectionDistance && distance >= 0.9f)
        {
            // Each step is capped at speed times deltaTime, so speed is in units per second. The
            // movement runs along both axes.
            transform.position = Vector3.MoveTowards(transform.position, new Vector2(playerPosX, playerPosY), speed * Time.deltaTime);
            animator.SetBool("isRunning", true);
            
        } 
        else
        {
            animator.SetBool("isRunning", false);
        }

        // When the X positions are equal, the scale is left as it was.
        if (selfPosX < playerPosX)
        {
            transform.localScale = new Vector3(1,1,1);
        } 
        else if (selfPosX > playerPosX)
        {
            transform.localScale = new Vector3(-1,1,1);
        }
    }


    private void doJump()
    {
        // Applies the force once for each collision that calls it.
        rb.AddForce(Vector2.up * jumpForce);
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            // Pushes away from the player, toward a point 5 units past it on the zombie's side
            // (left when level) at the zombie's own height.
            transform.position = Vector3.MoveTowards(transform.position, new Vector2(selfPosX > playerPosX ? playerPosX + 5 : playerPosX - 5, selfPosY), speed * Time.deltaTime);
        } else
        {
            // Uses the positions cached in the last Update.
            if (playerPosY >= selfPosY)
            {
                doJump();
            }
        }
    }
}
