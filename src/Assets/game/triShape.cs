/*
 * Defines a UI cell that can tint its Image, and a shape component that groups such cells around a
 * head cell. The static constructor builds a fixed table of 19 shapes once, each stored as rows of
 * offset pairs, and every shape's first pair is {0,0}. Shapes range from a single cell (index 0,
 * one zero pair from the default array) through lines and corners to a full 3x3 block (index 18).
 * getWeight gives the same weight for every index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class trigrid : MonoBehaviour
{
    public int origColor {set;get;}
    /// <summary>
    /// Needs an Image component on the same GameObject; it changes only the displayed colour and
    /// leaves origColor as it is.
    /// </summary>
    public void setColor(Color color){
        GetComponent<Image>().color = color;
    }
}
public class triShape : MonoBehaviour
{
    public trigrid headnode;
    public int shapeIdx;
    /// <summary>
    /// Keys are component references, so two different cell objects never share an entry even if
    /// they map to the same point.
    /// </summary>
    public Dictionary<trigrid,intPoint> grids = new Dictionary<trigrid,intPoint>();
    public const int totalShapes = 19;
    /// <summary>
    /// Filled once by the static constructor before first use; each entry is an N-by-2 array where
    /// row i holds the two offsets of the i-th cell of that shape.
    /// </summary>
    public static int[][,] validShapes;   

    static triShape(){
        validShapes = new int[totalShapes][,];
        validShapes[0]= new int[1,2];
        validShapes[1]= new int[2,2]{
            {0,0},
            {0,1},
        };
        validShapes[2]= new int[2,2]{
            {0,0},
            {1,0},
        };
        validShapes[3]= new int[3,2]{
            {0,0},
            {0,1},
            {0,-1},
        };
        validShapes[4]= new int[3,2]{
            {0,0},
            {1,0},
            {-1,0},
        };
        validShapes[5]= new int[3,2]{
            {0,0},
            {0,1},
            {1,0},
        };
        validShapes[6]= new int[3,2]{
            {0,0},
            {1,0},
            {0,-1},
        };
        validShapes[7]= new int[3,2]{
            {0,0},
            {0,-1},
            {-1,0},
        };
        validShapes[8]= new int[3,2]{
            {0,0},
            {-1,0},
            {0,1},
        };

        validShapes[9]= new int[5,2]{
            {0,0},
            {0,1},
            {1,0},
            {0,2},
            {2,0},
        };
        validShapes[10]= new int[5,2]{
            {0,0},
            {1,0},
            {0,-1},
            {2,0},
            {0,-2},
        };
        validShapes[11]= new int[5,2]{
            {0,0},
            {0,-1},
            {-1,0},
            {0,-2},
            {-2,0},
        };
        validShapes[12]= new int[5,2]{
            {0,0},
            {-1,0},
            {0,1},
            {-2,0},
            {0,2},    
        };
        validShapes[13]= new int[4,2]{
            {0,0},
            {1,0},
            {0,1},
            {1,1},
        };
        validShapes[14]= new int[4,2]{
            {0,0},
            {0,-1},
            {0,1},
            {0,2},
        };
        validShapes[15]= new int[4,2]{
            {0,0},
            {-1,0},
            {1,0},
            {2,0},
        };
        validShapes[16]= new int[5,2]{
            {0,0},
            {0,-1},
            {0,1},
            {0,2},
            {0,-2},
        };
        validShapes[17]= new int[5,2]{
            {0,0},
            {-1,0},
            {1,0},
            {2,0},
            {-2,0},
        };
        validShapes[18]= new int[9,2]{
            {0,0},
            {-1,0},
            {1,0},
            {0,1},
            {-1,1},
            {1,1},
            {0,-1},
            {-1,-1},
            {1,-1},
        };
    }
    /// <summary>
    /// Both the case and the default branch return 1, so any index, including one outside 0..18,
    /// gets weight 1.
    /// </summary>
    static public int getWeight(int shape){
        switch (shape)
        {
            case 1:
                return 1;
            default:
                return 1;
        }
    }
}
