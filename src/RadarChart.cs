/*
 * Draws a five-stat radar chart as a triangle fan mesh. RadarChart_Input maps attack, HP, range,
 * luck and cost to radii in steps of a fixed base unit and places one vertex per stat around a
 * center point. It then assigns the new mesh and the material to the object's MeshFilter and
 * MeshRenderer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Both components are required because RadarChart_Input fetches them with GetComponent and uses
/// them without null checks.
/// </summary>
[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
public class RadarChart : MonoBehaviour
{
    //レーダーチャートに使用するマテリアルをアサイン(Inspectorブラウザから)
    [SerializeField] private Material _mat;

    //レーダーチャートの頂点の数
    [SerializeField] private int VerticesCount = 5;

    //レーダーチャート全体の大きさ
    [SerializeField] private float Radius = 1.0f;


    void Start()
    {

    }

    public void RadarChart_Input(int Attack,int Hp,string Range,int Luck,int Cost)
    {
        List<Vector3> vertices = new List<Vector3>();
        List<int> triangles = new List<int>();

        float RangePos = 0;
        float AttackPos = 0;
        float HpPos = 0;
        float LuckPos = 0;
        float CostPos = 0;

        int Pos = 20;

        // Vertex 0 is the chart's center, shared by every triangle.
        vertices.Add(Vector3.zero);

        // Bands start above 1, so 1, 0 and negatives leave the radius 0. For example, 1200 falls
        // in 1001 to 1500 and gives 2 * 20 = 40, and anything from 2501 up is capped at 70.
        if(1 < Attack && Attack <= 500)
        {
            AttackPos = Pos;
        }
        else if(501 <= Attack && Attack <= 1000)
        {
            AttackPos = 1.5f * Pos;
        }
        else if (1001 <= Attack && Attack <= 1500)
        {
            AttackPos = 2 * Pos;
        }
        else if (1501 <= Attack && Attack <= 2000)
        {
            AttackPos = 2.5f * Pos;
        }
        else if (2001 <= Attack && Attack <= 2500)
        {
            AttackPos = 3 * Pos;
        }
        else if(2501 <= Attack)
        {
            AttackPos = 3.5f * Pos;
        }

        if (1 < Hp && Hp <= 500)
        {
            HpPos = Pos;
        }
        else if (501 <= Hp && Hp <= 1000)
        {
            HpPos = 1.5f * Pos;
        }
        else if (1001 <= Hp && Hp <= 1500)
        {
            HpPos = 2 * Pos;
        }
        else if (1501 <= Hp && Hp <= 2000)
        {
            HpPos = 2.5f * Pos;
        }
        else if (2001 <= Hp && Hp <= 2500)
        {
            HpPos = 3 * Pos;
        }
        else if (2501 <= Hp)
        {
            HpPos = 3.5f * Pos;
        }

        // Range is matched as exact text against four labels; any other string, null included,
        // leaves the radius 0.
        if (Range == "小")
        {
            RangePos = Pos;
        }
        else if (Range == "中")
        {
            RangePos = 2 * Pos;
        }
        else if (Range == "大" )
        {
            RangePos = 3 * Pos;
        }
        else if (Range == "特大" )
        {
            RangePos = 3.5f * Pos;
        }

        // Three separate checks over non-overlapping bands, so at most one applies: luck 45 gives
        // 40, and luck of 1 or less gives 0.
        if (1 < Luck && Luck <= 30)
        {
            LuckPos = Pos;
        }

        if (31 <= Luck && Luck <= 60)
        {
            LuckPos = 2 * Pos;
        }

        if (61 <= Luck)
        {
            LuckPos = 3 * Pos;
        }

        // Cost uses finer bands, 15 wide after the first, starting at half a unit; cost 30 gives
        // 1.5 * 20 = 30.
        if (1 < Cost && Cost <= 10)
        {
            CostPos = 0.5f * Pos;
        }
        else if (11 <= Cost && Cost <= 25)
        {
            CostPos = Pos;
        }
        else if (26 <= Cost && Cost <= 40)
        {
            CostPos = 1.5f * Pos;
        }
        else if (41 <= Cost && Cost <= 55)
        {
            CostPos = 2 * Pos;
        }
        else if (56 <= Cost && Cost <= 70)
        {
            CostPos = 2.5f * Pos;
        }
        else if (71 <= Cost && Cost <= 85)
        {
            CostPos = 3 * Pos;
        }
        else if (86 <= Cost)
        {
            CostPos = 3.5f * Pos;
        }

        // Vertex i sits at 90 degrees minus 360/VerticesCount per step, so with 5 vertices they
        // fall at 90, 18, -54, -126 and -198 degrees, clockwise from the top. The switch maps only
        // i from 1 to 5. A larger VerticesCount puts the extra vertices at the center, and a
        // smaller one drops the later stats.
        for (int i = 1; i <= VerticesCount; i++)
        {
            //1頂点の角度
            var angle = (90f - 360f / VerticesCount * (i - 1)) * Mathf.Deg2Rad;
            float x = 0;
            float y = 0;

            

           
            //1頂点のx, y, zを求める
            switch (i)
            {
                case 1:
                    x = Mathf.Cos(angle) * AttackPos;
                    y = Mathf.Sin(angle) * AttackPos;
                    break;
                case 2:
                    x = Mathf.Cos(angle) * HpPos;
                    y = Mathf.Sin(angle) * HpPos;
                    break;
                case 3:
                    x = Mathf.Cos(angle) * RangePos;
                    y = Mathf.Sin(angle) * RangePos;
                    break;
                case 4:
                    x = Mathf.Cos(angle) * LuckPos;
                    y = Mathf.Sin(angle) * LuckPos;
                    break;
                case 5:
                    x = Mathf.Cos(angle) * CostPos;
                    y = Mathf.Sin(angle) * CostPos;
                    break;
            }
           
            //mesh.verticesに格納
            vertices.Add(new Vector3(x, y, -0.5f));

            //三角ポリゴンを描画する順番を指定する
            triangles.Add(0);
            triangles.Add(i);
            // Each triangle is center, this vertex, next vertex, with the last wrapping back to
            // vertex 1. That clockwise x-y order faces a camera looking along +z, and the rim sits
            // at z -0.5, in front of the center at z 0.
            triangles.Add(i != VerticesCount ? i + 1 : 1);
        }

        //mesh.verticesとmesh.trianglesを使て、レーダーチャートのメッシュを作る
        Mesh mesh = new Mesh();
        mesh.vertices = vertices.ToArray();
        mesh.triangles = triangles.ToArray();

        //Inspectorに生えているMeshFilterコンポーネントを取得してmeshを登録する
        MeshFilter meshFilter = GetComponent<MeshFilter>();
        // Replaces the shared mesh with a new one on every call, so the chart shows only the
        // latest stats.
        meshFilter.sharedMesh = mesh;

        //Unityからマテリアルを作成して変数にアサインした_MatをmeshRendererに登録する
        MeshRenderer meshRenderer = GetComponent<MeshRenderer>();
        meshRenderer.material = _mat;
    }
}
