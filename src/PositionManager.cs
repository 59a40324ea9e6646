/*
 * Places this object and its jump bone at one of a list of preset positions and exposes the last
 * started instance through a static field. On Start it reads the saved index, applies it without
 * advancing, and centres the main camera on the jump bone's root in x and y. NextPos advances the
 * index, wraps it past the end, moves both transforms and saves the index to PlayerPrefs, where
 * MenuManager resets it to 0.
 */
using UnityEngine;

public class PositionManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start, so the most recently started instance wins.
    /// </summary>
    public static PositionManager main;

    [System.Serializable]
    public class StickmanPosition
    {
        public Vector3 stickPos;
        /// <summary>
        /// An offset from stickPos, not a world position.
        /// </summary>
        public Vector3 jumpBonePos;
    }

    public int ints;

    //кость jump_bone
    public Transform jumpBone;

    public StickmanPosition[] positions;
    [HideInInspector]
    public int positionID;

    // Use this for initialization
    void Start()
    {
        main = this;
        //порядковый номер позиции
        positionID = PlayerPrefs.GetInt("positionID");
        NextPos(false);
        //установка камеры в позицию 
        Camera.main.transform.position = new Vector3(jumpBone.root.position.x, jumpBone.root.position.y, Camera.main.transform.position.z);
    }

    //установка позиции
    public void NextPos(bool next = true)
    {
        if (next)
            positionID++;
        // Wraps to 0; for example, with 3 positions, index 2 advances to 3 and becomes 0, and a
        // saved index past the end also resets.
        if (positionID >= positions.Length)
            positionID = 0;

        transform.position = positions[positionID].stickPos;
        jumpBone.position = positions[positionID].stickPos + positions[positionID].jumpBonePos;

        PlayerPrefs.SetInt("positionID", positionID);

    }

    //отображение точек установок для jump_bone в редакторе
    void OnDrawGizmosSelected()
    {
        // The current position is drawn with a green sphere, others in grey.
        if (positions != null && positions.Length > 0 && positions[positionID] != null)
        {
            for (int i = 0; i < positions.Length; i++)
            {
                if (i == positionID)
                {
                    Gizmos.color = Color.green;
                    Gizmos.DrawWireSphere(positions[i].stickPos, 0.3f);
                    Gizmos.color = Color.grey;
                    Gizmos.DrawWireCube(positions[i].stickPos + positions[i].jumpBonePos, Vector3.one * 0.3f);

                    Gizmos.color = Color.red;
                    Gizmos.DrawLine(positions[i].stickPos, positions[i].stickPos + positions[i].jumpBonePos);
                }
                else
                {
                    Gizmos.color = Color.grey;
                    Gizmos.DrawWireSphere(positions[i].stickPos, 0.3f);
                    Gizmos.DrawWireCube(positions[i].stickPos + positions[i].jumpBonePos, Vector3.one * 0.3f);

                    Gizmos.DrawLine(positions[i].stickPos, positions[i].stickPos + positions[i].jumpBonePos);
                }
            }
        }
    }
}
