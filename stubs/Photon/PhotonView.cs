// Stand-in for the Photon PUN client: the network identity of a GameObject, and its RPCs.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class PhotonView : MonoBehaviour
{
    static readonly List<PhotonView> views = new List<PhotonView>();
    static readonly Dictionary<Type, List<MethodInfo>> rpcMethods = new Dictionary<Type, List<MethodInfo>>();
    static int sceneViews;

    static PhotonView()
    {
        Engine.SceneLoading += name =>
        {
            sceneViews = 0;
            views.Clear();
        };
    }

    // A view made by a scene builder is a scene view: ids 1, 2, ... in creation order, the same on every client.
    public PhotonView()
    {
        if (Engine.Building)
            viewID = ++sceneViews;
        views.Add(this);
    }

    public int viewID { get; internal set; }
    public int ownerId { get; internal set; }
    public bool isMine => ownerId == 0 ? PhotonNetwork.isMasterClient : ownerId == PhotonNetwork.player.ID;

    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        parameters = parameters ?? new object[0];
        Execute(methodName, parameters);
        PhotonNetwork.SendRpc(this, methodName, parameters, 0, target == PhotonTargets.AllBuffered);
    }

    public void RPC(string methodName, PhotonPlayer targetPlayer, params object[] parameters)
    {
        parameters = parameters ?? new object[0];
        if (targetPlayer == null)
        {
            Debug.LogError("RPC \"" + methodName + "\" of view " + viewID + " has no target player.");
            return;
        }
        if (targetPlayer.IsLocal)
            Execute(methodName, parameters);
        else
            PhotonNetwork.SendRpc(this, methodName, parameters, targetPlayer.ID, false);
    }

    internal static PhotonView Find(int id)
    {
        views.RemoveAll(v => v == null);
        return views.Find(v => v.viewID == id);
    }

    internal static List<PhotonView> OwnedBy(int actor)
    {
        views.RemoveAll(v => v == null);
        return views.FindAll(v => v.ownerId == actor);
    }

    /// <summary>
    /// Matches only by name and argument count; PUN also appends a PhotonMessageInfo to a method
    /// whose last parameter takes one, which this stub never does.
    /// </summary>
    internal void Execute(string methodName, object[] args)
    {
        bool found = false;
        foreach (MonoBehaviour behaviour in gameObject.GetComponents<MonoBehaviour>())
        {
            foreach (MethodInfo method in RpcMethods(behaviour.GetType()))
            {
                if (method.Name != methodName || method.GetParameters().Length != args.Length)
                    continue;
                found = true;
                try
                {
                    method.Invoke(behaviour, args);
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogException(e.InnerException);
                }
            }
        }
        if (!found)
            Debug.LogError("PhotonView " + viewID + " (" + name + ") has no [PunRPC] method \"" + methodName + "\" taking " + args.Length + " argument(s).");
    }

    static List<MethodInfo> RpcMethods(Type type)
    {
        if (rpcMethods.TryGetValue(type, out List<MethodInfo> list))
            return list;
        list = new List<MethodInfo>();
        for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
        {
            foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (m.IsDefined(typeof(PunRPC), false))
                    list.Add(m);
            }
        }
        rpcMethods[type] = list;
        return list;
    }
}
