/*
 * Models the battlefield as a grid of mnMaxRow by TotalCols cells of GridEdge units, with a
 * ScreenCols-wide window of columns as the current screen. Static helpers turn depth into ground
 * or air height and track that window; AdaptiveScope moves it, and the scope checks read it. The
 * instance, reached through msInst, builds the cells and an MSearch in Awake, keeps each actor
 * listed in the cell under it via UptPos, and forwards target searches to MSearch.
 */
using UnityEngine;
using System.Collections.Generic;

// 战场: 地面按格子划分(行沿z轴，列沿x轴)，横向可卷动三屏，当前屏为[mnColFrom, mnColTo)
public class Scene : MonoBehaviour
{
    /// <summary>
    /// Set by the latest Awake and cleared in OnDestroy.
    /// </summary>
    public static Scene msInst = null;

    public const float GridEdge = 71f;
    public const float HfMapGrad = GridEdge / 2;
    public const float AirHeight = 200f;
    public const int mnMaxRow = 5;
    public const int ScreenCols = 16;
    public const int TotalCols = ScreenCols * 3;
    /// <summary>
    /// Works out to -568, the world x of column 0's left edge, so the first screen spans x from
    /// -568 to 568.
    /// </summary>
    private const float WorldLeft = -ScreenCols * GridEdge / 2;
    private const float GroundY = -180f;
    /// <summary>
    /// Height climbs 0.5 per unit of depth: z 0 gives y -180, and the far edge at z 355 gives y
    /// -2.5.
    /// </summary>
    private const float GroundSlope = 0.5f;

    public static int mnColFrom = 0;
    public static int mnColTo = ScreenCols;

    private Grid[,] mGrids;
    private MSearch mSearch;
    private Transform mTipsRoot;

    void Awake()
    {
        msInst = this;
        // The window is static, so it is reset here; otherwise a new Scene would keep the previous
        // one.
        mnColFrom = 0;
        mnColTo = ScreenCols;
        mGrids = new Grid[mnMaxRow, TotalCols];
        for (int i = 0; i < mnMaxRow; i++)
        {
            for (int j = 0; j < TotalCols; j++)
            {
                mGrids[i, j] = new Grid(i, j);
            }
        }
        mSearch = new MSearch(this, mGrids);
        mTipsRoot = new GameObject("TipsRoot").transform;
        mTipsRoot.parent = transform;
    }

    void OnDestroy()
    {
        for (int i = 0; i < mnMaxRow; i++)
        {
            for (int j = 0; j < TotalCols; j++)
            {
                mGrids[i, j].Dispose();
            }
        }
        mGrids = null;
        mSearch.Dispose();
        mSearch = null;
        msInst = null;
    }

    #region 坐标

    public static float LeftScope()
    {
        return WorldLeft + mnColFrom * GridEdge;
    }

    public static float RightScope()
    {
        return WorldLeft + mnColTo * GridEdge;
    }

    public static float HeightGround(float z)
    {
        return GroundY + z * GroundSlope;
    }

    public static float HeightAir(float z)
    {
        return HeightGround(z) + AirHeight;
    }

    // 屏幕上点到的地面高度换算回纵深
    public static float Height2ZValue(float y)
    {
        // Inverse of HeightGround: y -180 gives z 0, and y -91.25 gives z 177.5.
        return (y - GroundY) / GroundSlope;
    }

    public static Vector3 SceneCenter()
    {
        float z = mnMaxRow * GridEdge / 2;
        return new Vector3((LeftScope() + RightScope()) / 2, HeightGround(z), z);
    }

    public static bool InScope(Vector3 pos)
    {
        return pos.x >= LeftScope() && pos.x <= RightScope() && pos.z >= 0 && pos.z <= mnMaxRow * GridEdge;
    }

    public static Vector3 Clamp2Scope(Vector3 pos)
    {
        pos.x = Mathf.Clamp(pos.x, LeftScope(), RightScope());
        pos.z = Mathf.Clamp(pos.z, 0, mnMaxRow * GridEdge);
        return pos;
    }

    // 镜头移动后当前屏跟着移动
    public static void AdaptiveScope(Vector3 campos)
    {
        // Treats the camera x as the screen's middle column: x 1136 gives (1136+568)/71 = 24, and
        // minus 8 that is 16, so columns 16 to 31 show. The clamp to 0..32 keeps the window inside
        // the 48 columns.
        mnColFrom = Mathf.Clamp(Mathf.RoundToInt((campos.x - WorldLeft) / GridEdge) - ScreenCols / 2, 0, TotalCols - ScreenCols);
        mnColTo = mnColFrom + ScreenCols;
    }

    // 场景锚点: 15 左边缘, 16 右边缘, 其余为中心
    public static Vector3 GetAnchor(int anchor)
    {
        Vector3 pos = SceneCenter();
        if (anchor == 15)
        {
            pos.x = LeftScope();
        }
        else if (anchor == 16)
        {
            pos.x = RightScope();
        }
        return pos;
    }

    #endregion

    #region 格子

    public void Position2Grid(Vector3 pos, out int row, out int col)
    {
        // Out-of-range positions clamp to an edge cell, so a valid cell always comes back: x -600
        // gives floor(-32/71) = -1, which clamps to column 0.
        row = Mathf.Clamp(Mathf.FloorToInt(pos.z / GridEdge), 0, mnMaxRow - 1);
        col = Mathf.Clamp(Mathf.FloorToInt((pos.x - WorldLeft) / GridEdge), 0, TotalCols - 1);
    }

    public Grid GetGrid(int row, int col)
    {
        // Returns null instead of clamping; GetGatherArea relies on this to skip neighbours past
        // the edge.
        if (row < 0 || row >= mnMaxRow || col < 0 || col >= TotalCols)
        {
            return null;
        }
        return mGrids[row, col];
    }

    public void InsertActor(Actor actor, Vector3 pos)
    {
        UptPos(actor, pos);
    }

    public void UptPos(Actor actor, Vector3 pos)
    {
        // The position is always applied, but cell lists change only when the actor crosses into
        // another cell; on first insertion there is no old cell, so the actor is only added.
        actor.SetPosition(pos);
        int row, col;
        Position2Grid(pos, out row, out col);
        Grid grid = mGrids[row, col];
        Grid old = actor.GetGrid();
        if (old != grid)
        {
            if (old != null)
            {
                old.RemoveActor(actor);
            }
            grid.AddActor(actor);
        }
    }

    // 以(row,col)为准，朝dir方向找目标阵营最密集的格子中心
    public Vector3 GetGatherArea(int row, int col, AHeadDir dir, ActorCamp camp, int arm)
    {
        int best = 0;
        int bestRow = row;
        // Fallback when no living target is found: the same row, three columns ahead in dir, kept
        // inside the current screen.
        int bestCol = Mathf.Clamp(col + (dir == AHeadDir.Left ? -3 : 3), mnColFrom, mnColTo - 1);
        int bestDis = int.MaxValue;
        for (int i = 0; i < mnMaxRow; i++)
        {
            for (int j = mnColFrom; j < mnColTo; j++)
            {
                // Only cells at or ahead of col in dir, and within the current screen, are scored.
                if (dir == AHeadDir.Left && j > col || dir == AHeadDir.Right && j < col)
                {
                    continue;
                }
                int cnt = 0;
                for (int r = i - 1; r <= i + 1; r++)
                {
                    for (int c = j - 1; c <= j + 1; c++)
                    {
                        Grid grid = GetGrid(r, c);
                        if (grid != null)
                        {
                            List<Actor> actors = grid.GetActors(camp, arm);
                            for (int k = 0; k < actors.Count; k++)
                            {
                                if (!actors[k].IsDead())
                                {
                                    cnt++;
                                }
                            }
                        }
                    }
                }
                int dis = Mathf.Abs(i - row) + Mathf.Abs(j - col);
                // The cell with more living targets in its 3x3 block wins, and equal counts go to
                // the nearer cell by row plus column distance. An exact tie keeps the earlier
                // cell, and a zero count never replaces the fallback.
                if (cnt > best || cnt == best && cnt > 0 && dis < bestDis)
                {
                    best = cnt;
                    bestRow = i;
                    bestCol = j;
                    bestDis = dis;
                }
            }
        }
        float z = (bestRow + 0.5f) * GridEdge;
        // The result is the cell centre, at air height when arm is 2; for example, row 2 and
        // column 8 give x 35.5 and z 177.5.
        return new Vector3(WorldLeft + (bestCol + 0.5f) * GridEdge, arm == 2 ? HeightAir(z) : HeightGround(z), z);
    }

    #endregion

    #region 搜索

    public List<Actor> Search(ActorCamp attacker, Vector3 center, ActorCamp ac, int arm, int tarnum, int radius, AHeadDir dir)
    {
        // Valid only between Awake and OnDestroy, while mSearch is set.
        return mSearch.Search(attacker, center, ac, arm, tarnum, radius, dir);
    }

    public List<Actor> SearchByPosition(Actor attacker, Actor selactor, Vector3 selpos, SkillDB skilldb)
    {
        return mSearch.SearchByPosition(attacker, selactor, selpos, skilldb);
    }

    public List<Actor> SearchByOther(Actor attacker, SkillDB skilldb)
    {
        return mSearch.SearchByOther(attacker, skilldb);
    }

    #endregion

    public Transform GetTipsRoot()
    {
        return mTipsRoot;
    }
}
