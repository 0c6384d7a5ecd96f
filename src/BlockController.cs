/*
 * A block that breaks after a set number of clicks and plays the player's breaking-hand animation
 * on every click. When it breaks, it hides and destroys itself and has WorldGen rewrite the world
 * file from the blocks that remain. Start finds the player and the world loader by tag, so a click
 * before Start has run has nothing to use.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BlockController : MonoBehaviour
{
    [SerializeField]
    private int clicks = 3;
    private int clicksLeft;
    private PlayerContoller player;
    public BlockType blockType;




    private WorldGen worldGen;


    private void Start() 
    {
        clicksLeft = clicks;
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerContoller>();
        worldGen = GameObject.FindGameObjectWithTag("WorldLoader").GetComponent<WorldGen>();
    }



    void OnMouseDown()
    {
        player.animator.SetTrigger("breakingHand");
        // A value of 1 means this click is the last one: with clicks = 3 the count goes 3 to 2,
        // then 1, and the third click breaks the block. A count of -1 never changes, so that block
        // cannot be broken.
        if (clicksLeft == 1)
        {
            Destroy(gameObject);
            // Destroy is deferred, so the block is hidden first to keep it out of the saved world.
            gameObject.SetActive(false);
            worldGen.Save();
        } 
        else if (clicksLeft != -1) 
        {
            clicksLeft -= 1;
        }  
    }



    public void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            if (SceneManager.GetActiveScene().buildIndex == 0)
            {
            }
        }

    }
}
