using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Node 0 is the root, so a Next entry of 0 means no child. Symbols must lie in 0..49.
/// </summary>
class Trie
{
    class Node
    {
        public List<(int, int)> Cached;
        // 트라이 안에서의 노드 번호
        public int[] Next = new int[50];
    }

    // 트라이 안에 있는 모든 노드를 갖고 있음
    private readonly List<Node> Nodes = new List<Node>() { new Node() };

    public void Add(List<int> list)
    {
        Add(0, list, 0);
    }
    /// <summary>
    /// Builds one node per symbol along the list. Repeated prefixes reuse nodes, and an empty list
    /// adds nothing.
    /// </summary>
    void Add(int node, List<int> list, int lidx)
    {
        // 리스트 길이만큼 이동을 완료했을 때 끝냄
        if (lidx == list.Count) return;

        var z = list[lidx];
        if (Nodes[node].Next[z] == 0)
        {
            Nodes[node].Next[z] = Nodes.Count;
            Nodes.Add(new Node());
        }
        Add(Nodes[node].Next[z], list, lidx + 1);
    }

    /// <summary>
    /// x번째 자식 노드의 인덱스 리턴.<br/>
    /// 노드가 없으면 -1 리턴.
    /// </summary>
    public int GetNode(int x)
    {
        if (Nodes[0].Next[x] == 0) return -1;
        return Nodes[0].Next[x];
    }

    /// <summary>
    /// (node 인덱스, 어떤 입력을 받아서 여기 왔나) 리스트 리턴.
    /// </summary>
    public List<(int, int)> GetNext(int node)
    {
        // Built on first call and returned as the same list afterwards, so children added later do
        // not appear in it.
        if (Nodes[node].Cached != null) return Nodes[node].Cached;
        Nodes[node].Cached = new List<(int, int)>();
        for (int i = 0; i < 50; i++)
        {
            if (Nodes[node].Next[i] != 0)
                Nodes[node].Cached.Add((Nodes[node].Next[i], i));
        }
        return Nodes[node].Cached;
    }
}
