/*
 * Runs player movement, jumping, facing, the run animation and right-click block placement from
 * the selected hotbar slot. Update reads the mouse, the jump key and the ground check. FixedUpdate
 * moves the player, flips the sprite and applies a jump, sharing jumpPressed and isGrounded with
 * Update. Start fetches the body, the animator and WorldGen, and sets the hair sprite.
 */
using UnityEngine;

public class PlayerContoller : MonoBehaviour
{
    [Header("Характеристики")]
    [SerializeField]
    private int maxHealth = 20;

    [SerializeField]
    private float speed = 0.3f;
    [SerializeField]
    private float jumpForce = 2.4f;
    private Rigidbody2D rb;
    /// <summary>
    /// Filled in Start. BlockController fires its breaking-hand trigger on this animator.
    /// </summary>
    [HideInInspector]
    public Animator animator;
    private WorldGen worldGen;
    private float moveInput;
    private bool isGrounded;
    private bool jumpPressed;
    [SerializeField]
    private Transform feetPos;
    [SerializeField]
    private float checkRadius;
    [SerializeField]
    public LayerMask ground;
    [SerializeField]
    private int health;

    [Header("Объекты для стилизации")]
    [SerializeField]
    private SpriteRenderer hair;




    [Header("Выбор стиля")]
    [SerializeField]
    private Styles stylesConfigurer;
    [SerializeField]
    private int hairStyle;



    [Header("Инвентарь")]
    [SerializeField]
    private int selectedBlock;
    [SerializeField]
    private HotBar hotBar;

    void Start()
    {
        rb = gameObject.GetComponent<Rigidbody2D>();
        animator = gameObject.GetComponent<Animator>();
        worldGen = GameObject.FindGameObjectWithTag("WorldLoader").GetComponent<WorldGen>();

        // hairStyle must be a valid index into the hairStyles array.
        hair.sprite = stylesConfigurer.hairStyles[hairStyle];
    }

    // Update is called once per frame
    void Update()
    {


        #region Размещение блоков
        if (Input.GetMouseButtonDown(1))
        {
            Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // Any collider within 0.01 of the cursor blocks placement, so a block is never placed
            // over an existing one.
            Collider2D[] colliders = Physics2D.OverlapCircleAll(mousePos, 0.01f);
             
            if (colliders.Length == 0)
            {
                //Округляем до размера блока в 0.08
                float round_x = Mathf.Round(mousePos.x / 0.08f) * 0.08f;
                // Snaps to the 0.08 grid. For example, x = 0.13 gives 1.625, which rounds to 2,
                // giving 0.16.
                float round_y = Mathf.Round(mousePos.y / 0.08f) * 0.08f;

                Vector2 position = new Vector2(round_x, round_y);


                // An empty selected slot places nothing.
                if (hotBar.slots[hotBar.selectedSlot].item != null && hotBar.slots[hotBar.selectedSlot].item.type == ItemType.Block)
                {
                    Item item = hotBar.slots[hotBar.selectedSlot].item;
                    int id = item.itemId;
                    // itemId is used directly as an index into blockIds, so item ids must match
                    // the prefab order there.
                    Instantiate(worldGen.blockIds[id], position, Quaternion.identity);

                }
                
            }
        }
        if (Input.GetKey(KeyCode.T)) 
        {
            print($"T pressed");
            int sel = hotBar.selectedSlot;
            Slot slot = hotBar.slots[sel];
            if (slot.isFull)
            {
              
                
            }
        }
        #endregion

        // A press is kept for the next physics step, since a frame may run no FixedUpdate.
        if (Input.GetKeyDown(KeyCode.Space))
        {
            jumpPressed = true;
        }

        // A null result from OverlapCircle counts as false, meaning not grounded.
        isGrounded = Physics2D.OverlapCircle(feetPos.position, checkRadius, ground);
    }

    private void FixedUpdate()
    {
        moveInput = Input.GetAxis("Horizontal");
        // Writes the position directly, with no time scaling. At speed 0.3 and full input, the
        // player moves 0.3 units per physics step.
        rb.transform.position = new Vector2(transform.position.x + moveInput * speed, transform.position.y);

        //Запуск анимации
        if (moveInput != 0) 
        {
            animator.SetBool("isRunning", true);   
        }
        else
        {
            animator.SetBool("isRunning", false);   
        }


        //Отображение игрока в направлении движения
        if (moveInput < 0)
        {
            // A negative X scale mirrors the sprite. Zero input keeps the last facing.
            transform.localScale = new Vector3(-1, 1, 1);
        } else if (moveInput > 0)
        {
            transform.localScale = new Vector3(1, 1, 1);
        }



        // The press that Update kept lasts until this physics step.
        if (jumpPressed & isGrounded) 
        {
            // Replaces the whole velocity with (0, jumpForce), which also clears any horizontal
            // velocity.
            rb.velocity = Vector3.up * jumpForce;
        }
        // The press is cleared even when the player is not grounded, so a press made in the air is
        // dropped rather than stored until landing.
        jumpPressed = false;
    }

    
}
