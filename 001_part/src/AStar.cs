/*
 * Finds a shortest four-direction path on a grid with A*, where map[x][y] equal to 1 is a wall, x
 * runs below row and y runs below column. The public search checks both ends, puts the start node
 * in the open list and runs the private search loop. That loop keeps expanding the open node with
 * the lowest F through checkPath, then re-sorts the open list. When the target is reached, getPath
 * follows parent links back to the start, and each cell on the path is marked -1 in the map and
 * turned into a RoadNode through GameDataManager.GetRoadNode.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AStar
{
  /// <summary>
  /// Grid array passed in by the caller; the same array is read for walls and written to when a
  /// path is found.
  /// </summary>
  private int[][] map = null;

    /// <summary>
    /// The open and closed lists are fields created once in the constructor, and both search
    /// overloads and checkPath use them.
    /// </summary>
    private List<AStarNode> openList = null;

    private List<AStarNode> closeList = null;

    /// <summary>
    /// Cost of one orthogonal step; there are no diagonal moves.
    /// </summary>
    private const int COST_STRAIGHT = 10;

    int row;

    int column;

    public AStar(int[][] _map,int row,int column)
    {
        map = _map;
        this.row = row;
        this.column = column;
        openList = new List<AStarNode>();
        closeList = new List<AStarNode>();

    }

    public const int ERROR = -1;

    public const int NOPATH = 0;

    public const int FINDED = 1;

    /// <summary>
    /// Returns ERROR when either end is outside the grid or on a wall, and NOPATH when the open
    /// list empties before the target is reached. Otherwise it returns FINDED with roadNodes filled
    /// from start to target, start included. roadNodes is a new list, left empty on ERROR or
    /// NOPATH.
    /// </summary>
    public int search(Vector2Int _start, Vector2Int _target, out List<RoadNode> roadNodes)
    {
        roadNodes = new List<RoadNode>();


        int sx = _start.x;
        int sy = _start.y;
        int tx = _target.x;
        int ty = _target.y;

        if (sx < 0 || sx >= row || tx < 0 || tx >= row || sy < 0 ||
            sy >= column || ty < 0 || ty >= column)
        {
            return ERROR;
        }

        if (map[sx][sy] == 1 || map[tx][ty] == 1)
        {
            return ERROR;
        }


        AStarNode sNode = new AStarNode(sx, sy, null);
        AStarNode EndNode = new AStarNode(tx, ty, null);
        // The start node is never scored, so its G and F stay at zero.
        openList.Add(sNode);

        List<AStarNode> list = search(sNode, EndNode);

        if (list.Count == 0)
        {
            return NOPATH;
        }

        for (int i = 0; i < list.Count; i++)
        {
            AStarNode node = list[i];



            // Marks the cell as path; -1 is not 1, so later searches still treat the cell as
            // walkable.
            map[node.getX()][node.getY()] = -1;

            RoadNode road = GameDataManager.GetRoadNode(new Vector2(node.getX(), node.getY()));

            roadNodes.Add(road);
        
        }

        return FINDED;



    }


    private List<AStarNode> search(AStarNode sNode, AStarNode eNode)
    {
        List<AStarNode> resultList = new List<AStarNode>();

        bool isFinded = false;

        AStarNode currentNode = null;

        // The loop ends either at the target or when no open node is left.
        while (openList.Count > 0)
        {
            // Index 0 holds the lowest F because the list is sorted at the end of every pass.
            currentNode = openList[0];

            if (currentNode.getX() == eNode.getX() && currentNode.getY() == eNode.getY())
            {
                isFinded = true;
                
                break;
            }
            // Neighbours are tried in the order y-1, y+1, x-1, x+1, each only when inside the
            // grid, so checkPath never indexes outside the map.
            if (currentNode.getY() - 1 >= 0)
            {
                checkPath(currentNode.getX(), currentNode.getY() - 1, currentNode, eNode, COST_STRAIGHT);
            }
            if (currentNode.getY() + 1 < column)
            {
                checkPath(currentNode.getX(), currentNode.getY() + 1, currentNode, eNode, COST_STRAIGHT);
            }
            if (currentNode.getX() - 1 >= 0)
            {
                checkPath(currentNode.getX() - 1, currentNode.getY(), currentNode, eNode, COST_STRAIGHT);
            }
            if (currentNode.getX() + 1 < row)
            {
                checkPath(currentNode.getX() + 1, currentNode.getY(), currentNode, eNode, COST_STRAIGHT);
            }

            // openList[0] is still the current node here, because checkPath only appends entries
            // or replaces one at a neighbour's index.
            closeList.Add(openList[0]);
            openList.RemoveAt(0);
            // Ascending F; List.Sort is not stable, so nodes with equal F can come out in any
            // order.
            openList.Sort((AStarNode o1, AStarNode o2) =>
            {
                return o1.getF() - o2.getF();


            });
        }
        // 找到路径
        if (isFinded)
        {
            getPath(resultList, currentNode);
        }

        return resultList;



    }


    /// <summary>
    /// Scores one neighbour. A wall is added to the closed list and skipped, and a closed cell is
    /// skipped. An open cell is replaced when reaching it through parentNode costs less, and any
    /// other cell is scored and appended. Returns false only for walls and closed cells.
    /// </summary>
    private bool checkPath(int x, int y, AStarNode parentNode, AStarNode eNode, int cost)
    {
        AStarNode node = new AStarNode(x, y, parentNode);


        if (map[x][y] == 1)
        {
            closeList.Add(node);
            return false;
        }
        // 如果在关闭列表中，略过
        if (isListContains(closeList, x, y) != -1)
        {
            return false;
        }
        int index = -1;
        if ((index = isListContains(openList, x, y)) != -1)
        {
            // 已经在打开列表中，比较路径，如果 G 值更小，则重新设置父节点，G，F 的值
            if (parentNode.getG() + cost < openList[index].getG())
            {
                node.setParentNode(parentNode);
                countG(node, eNode, cost);
                countF(node);
                openList[index] = node;
            }
        }
        else
        {
            // 不在打开列表中，添加到打开列表
            node.setParentNode(parentNode);
            count(node, eNode, cost);
            openList.Add(node);
        }

        return true;



    }



    /// <summary>
    /// Linear scan by coordinates; returns the first matching index or -1.
    /// </summary>
    private int isListContains(List<AStarNode> list, int x, int y)
    {
        for (int i = 0; i < list.Count; i++)
        {
            AStarNode node = list[i];
            if (node.getX() == x && node.getY() == y)
            {
                return i;
            }

        }
        return -1;


    }



    /// <summary>
    /// Recurses to the root before adding, so the list runs from the start node to node.
    /// </summary>
    private void getPath(List<AStarNode> resultList, AStarNode node)
    {
        if (node.getParentNode() != null)
        {
            getPath(resultList, node.getParentNode());
        }
        resultList.Add(node);


    }


    /// <summary>
    /// Full scoring for a newly opened node. Example: target (2,3) and neighbour (0,1) of the start
    /// at (0,0). G = 0 + 10 = 10, the Manhattan distance 2 + 2 = 4 is written into F, and then F =
    /// 10 + 4 = 14.
    /// </summary>
    private void count(AStarNode node, AStarNode eNode, int cost)
    {

        countG(node, eNode, cost);
        countH(node, eNode);
        countF(node);

    }


    private void countG(AStarNode node, AStarNode eNode, int cost)
    {
        // 如果没有父节点，则为开始节点，G 即为 STEP
        if (node.getParentNode() == null)
        {
            node.setG(cost);
            return;
        }
        // 根据父节点来计算
        node.setG(node.getParentNode().getG() + cost);

    }

    private void countH(AStarNode node, AStarNode eNode)
    {
        // The Manhattan distance is stored in F, and countF then adds G to it, so the two must run
        // in this order.
        node.setF(Mathf.Abs(node.getX() - eNode.getX()) + Mathf.Abs(node.getY() - eNode.getY()));
    }

    private void countF(AStarNode node)
    {

        node.setF(node.getG() + node.getF());

    }
}


/// <summary>
/// One grid cell in a search: its coordinates, a parent link used to rebuild the path, and the
/// scores that AStar sets.
/// </summary>
public class AStarNode
{

    // 节点横坐标
    private int x;

    // 节点纵坐标
    private int y;

    // 父节点
    private AStarNode parentNode;

    // G = STEP * n;
    private int g;

    // 估值函数 H = abs(endx-x)+abs(endy-y)
    private int h;

    // F = G+H
    private int f;


    public AStarNode(int x, int y, AStarNode parentNode)
    {
        this.x = x;
        this.y = y;
        this.parentNode = parentNode;
    }
    public AStarNode(Vector2Int pos, AStarNode parentNode)
    {
        this.x = pos.x;
        this.y = pos.y;
        this.parentNode = parentNode;
    }
    public int getX()
    {
        return x;
    }

    public void setX(int x)
    {
        this.x = x;
    }

    public int getY()
    {
        return y;
    }

    public void setY(int y)
    {
        this.y = y;
    }

    public AStarNode getParentNode()
    {
        return parentNode;
    }

    public void setParentNode(AStarNode parentNode)
    {
        this.parentNode = parentNode;
    }

    public int getG()
    {
        return g;
    }

    public void setG(int g)
    {
        this.g = g;
    }

    public int getH()
    {
        return h;
    }

    public void setH(int h)
    {
        this.h = h;
    }

    public int getF()
    {
        return f;
    }

    public void setF(int f)
    {
        this.f = f;
    }

}
