/*
 * Returns the world position of a listed transform by list index.
 */
using System.Collections.Generic;
using UnityEngine;

public class VertexPositions : MonoBehaviour {

    public List<Transform> vertexPosList;


    public Vector3 getPosition(int _pos) {

        return vertexPosList[_pos].position;
    } 
}
