/*
 * Draws an editor-only gizmo grid of X by Y cells, each Distance wide, starting at Offset, then
 * overlays vertical beat markers spaced by speed and tempo, coloring every fourth marker green.
 */
using UnityEngine;
[RequireComponent(typeof(SpriteRenderer))]
public class Grid : MonoBehaviour {

    [Range(1, 4000)]
    public int X = 500;

    [Range(1, 4000)]
    public int Y = 10;

    [Range(.01f, 10f)]
    public float Distance = 2;

    [Range(1, 300)]
    public float bpm = 140;

    public int speed = 14;

    private float CurrentX;

    private float CurrentY;

    public Vector2 Offset = new Vector2(-20f, -9f);

    public bool draw = true;


    void OnDrawGizmos()
    {
        // A speed of zero or less would make the marker loop never advance, so the whole drawing
        // is skipped.
        if (draw && speed > 0)
        {
            CurrentX = Offset.x;
            CurrentY = Offset.y;
            Gizmos.color = Color.grey;

            for (int i = 0; i <= X; i++)
            {
                Gizmos.DrawLine(new Vector3(CurrentX, Offset.y, 0), new Vector3(CurrentX, Offset.y + Distance * Y, 0));
                CurrentX += Distance;
            }


            for (int i = 0; i <= Y; i++)
            {
                Gizmos.DrawLine(new Vector3(Offset.x, CurrentY, 0), new Vector3(Offset.x + Distance * X, CurrentY, 0));
                CurrentY += Distance;
            }

            CurrentX = Offset.x;
            Gizmos.color = Color.red;

            // beat starts at 2 so the first marker is red and the second green; after that every
            // fourth marker is green.
            int beat = 2;
            // Marker spacing is speed divided by beats per second: with speed 14 and bpm 140,
            // 140/60 is about 2.33, giving a marker every 6 units.
            for (float i = Offset.x; i <= Offset.x + Distance * (X - 1); i += speed / (bpm / 60))
            {
                beat++;
                if (beat > 3)
                {
                    Gizmos.color = Color.green;
                    beat = 0;
                }
                else
                {
                    Gizmos.color = Color.red;
                }

                Gizmos.DrawLine(new Vector3(i, Offset.y, 0f), new Vector3(i, Offset.y + Distance * Y, 0));
            }
        }
    }
}
