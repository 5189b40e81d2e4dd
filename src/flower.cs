using System.Collections.Generic;
using UnityEngine;

public class flower : MonoBehaviour
{
    public hooman chasing;
    public gameManager gameManager;
    public gridCell closest;
    public List<gridCell> tilesICanMoveTo = new List<gridCell>();
    public AudioSource minch;
    public LineRenderer render;

    public void Start()
    {
        gameManager = FindFirstObjectByType<gameManager>();
        foreach (var item in gameManager.allGridInScene)
        {
            // Any cell within 1 unit counts; the last such cell in the list wins.
            if (Vector2.Distance(transform.position, item.transform.position)<1)
            {
                closest = item;
            }
        }
    }
    /// <summary>
    /// Switches target only when the new person is strictly nearer than the current one, or nothing
    /// is chased yet.
    /// </summary>
    public void calculateHoomans(hooman homan)
    {

        float distanceToNew = 0;
        if (chasing!=null)
        {
            distanceToNew = Vector2.Distance(transform.position, homan.transform.position);
        }

        float distanceToChased = 0;
        if (chasing != null)
        {
            distanceToChased = Vector2.Distance(transform.position, chasing.transform.position);
        }
        else { distanceToChased = float.MaxValue; }
        if (distanceToNew<distanceToChased || chasing == null)
        {
            chasing = homan;
        }

        // sets the hooman to chase so that the flwer can move the right way
        updateHoomans();
    }

    public void updateHoomans()
    {
        tilesICanMoveTo.Clear();

        foreach (var item in gameManager.allGridInScene) {
            // Cells 0.5 to 2 units away are candidates, which skips the cell the flower stands on.
            if(Vector2.Distance(transform.position,item.transform.position)<= 2 && Vector2.Distance(transform.position, item.transform.position) >= 0.5 &&(this != null) )
            {
                tilesICanMoveTo.Add(item);
            }
        }

        // sets a distance to the hooman
        foreach (var item in tilesICanMoveTo)
        {
            if (chasing!=null)
            {
                // Distances are cut to ints before halving, so 3.9 units becomes 3 / 2 = 1.
                item.distanceFromFlower = (int)Vector2.Distance(transform.position, item.transform.position) / 2;
                item.distanceFromHooman = (int)Vector2.Distance(chasing.transform.position, item.transform.position) / 2;
                item.estimateDistance = (int)Vector2.Distance(transform.position, item.transform.position)/2 +(int)Vector2.Distance(chasing.transform.position, item.transform.position)/2;
            }
        }

        // chooses wich grid is the closest to the hooman and sets closest value
        foreach (var item in tilesICanMoveTo)
        {
            // With no closest cell yet, the first candidate is taken and the method returns before
            // the line renderer is updated.
            if (closest == null)
            {
                closest = item;
                return;
            }
            // Only a strictly smaller estimate replaces the current cell, so ties keep the earlier
            // pick.
            if (item.estimateDistance < closest.estimateDistance || closest == null)
            {
                closest = item;
            }
        }
        render.SetPosition(0, transform.position);
        render.SetPosition(1, closest.transform.position);
    }

    public void move()
    {
        // Frees the current cell first so the flower can step away from it; closest may point at the
        // aimed cell, so the current cell is found again.
        Start();
        gridCell current = closest;
        closest.IamFlowered = false;
        closest.estimateDistance = 8; // an old estimate must not keep the flower on its cell
        updateHoomans();    // recalculates the tile to which the flower is going
        if (!closest.IamFlowered)
        {
            // moves the flower
            transform.position = closest.transform.position;
            // A high estimate keeps this cell from winning the next search while occupied.
            closest.estimateDistance = 8; // sets the estimatied distance to it's own
            closest.IamFlowered = true;   // sets that the flower is in the tile
        }
        else
        {
            // blocked: the flower keeps its cell
            closest = current;
            current.IamFlowered = true;
        }
    }

    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            move();
        }
        if (chasing != null)
        {
            // Exact position equality only holds after a move puts the flower on the person's
            // cell.
            if (transform.position == chasing.transform.position)
            {
                // the eaten person's cell is free again
                chasing.tileImPlacedOn.human = false;
                Destroy(chasing.gameObject);
                minch.Play();
            }
        }


        if (chasing == null)
        {
            // FindAnyObjectByType may return null when no person exists, so chasing can stay null.
            calculateHoomans(FindAnyObjectByType<hooman>());
        }

        // Landing on the hole removes the flower and grants three extra moves.
        if (closest.IamHole)
        {
            gameManager.allFlowers.Remove(this);
            gameManager.MovesLeft = gameManager.MovesLeft + 3;
            Destroy(gameObject);
        }

    }
}
