/*
 * Scrolls this object along one axis every frame and turns its children into a looping strip.
 * Whenever the local coordinate along the travel direction passes a growing threshold, the child
 * at the current index is moved one full strip length (width times child count) against the travel
 * direction. The index then steps back by one and wraps from the first child to the last. The
 * child list is captured once in Start, in hierarchy order.
 */
using UnityEngine;
using System.Collections.Generic;

public class Airballon : MonoBehaviour 
{
    public enum Direction
    {
        Left,
        Right,
        Up,
        Down,
    }

    public float width;
    public float speed;
    public Direction direction=Direction.Right;
    /// <summary>
    /// Filled once in Start, so children added later are never recycled.
    /// </summary>
    private List<Transform> tranList = new List<Transform>();
    /// <summary>
    /// Next child to recycle; starts at the last child and counts down.
    /// </summary>
    private int index;
    private float nextPosY;

    void Start ()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            tranList.Add(transform.GetChild(i).GetComponent<Transform>());
        }
        // With no children, index becomes -1 and the list access below throws once the threshold
        // is crossed.
        index = tranList.Count - 1;
        nextPosY = width;
    }
	
	void LateUpdate ()
	{
	    float movePos = 0;
	    switch (direction)
	    {
	        case Direction.Left:
	            transform.Translate(Vector3.left*speed*Time.deltaTime);
	            // Left and Down negate the coordinate so movePos grows whichever way the object
	            // travels. It is the absolute local coordinate, not the distance from where it
	            // started.
	            movePos = -transform.localPosition.x;
	            break;
            case Direction.Right:
                transform.Translate(Vector3.right * speed * Time.deltaTime);
                movePos = transform.localPosition.x;
                break;
            case Direction.Up:
                transform.Translate(Vector3.up * speed * Time.deltaTime);
                movePos = transform.localPosition.y;
                break;
            case Direction.Down:
                transform.Translate(Vector3.down * speed * Time.deltaTime);
                movePos = -transform.localPosition.y;
                break;
	    }

	    // The position along the direction of travel is compared; the threshold rises by width per
	    // recycle. With 3 children of width 10, each crossing moves one child 30 units.
	    if (movePos > nextPosY)
	    {
            switch (direction)
            {
                case Direction.Left:
                    tranList[index].localPosition += new Vector3(width*tranList.Count,0, 0);
                    break;
                case Direction.Right:
                    tranList[index].localPosition -= new Vector3(width * tranList.Count, 0, 0);
                    break;
                case Direction.Up:
                    tranList[index].localPosition += new Vector3(0,width*tranList.Count, 0);
                    break;
                case Direction.Down:
                    tranList[index].localPosition -= new Vector3(0,width * tranList.Count, 0);
                    break;
            }
            // Index wraps from 0 back to the last child.
            index--;
            if (index < 0)
            {
                index = tranList.Count - 1;
            }
            // Only one child is recycled per frame, so a frame covering more than width leaves
            // later recycles to the following frames.
            nextPosY += width;
        }
	    
	}
}
