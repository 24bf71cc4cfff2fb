/*
 * Gathers the Curvy generator, splines, pools and generator modules under this object. At runtime
 * it waits until the generator and every spline report initialized, then disables all of them and
 * sets IsReady for other code to poll. Reset runs in Awake, and also as Unity's editor Reset, so
 * references are refreshed from the hierarchy each time. It also turns off the generator's
 * AutoRefresh. Context-menu entries toggle the CreateGameObject and CreateMesh modules by hand.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using FluffyUnderware.DevTools;
using FluffyUnderware.Curvy.Generator;
using FluffyUnderware.Curvy;
using FluffyUnderware.Curvy.Generator.Modules;

public class CurvyHelper : MonoBehaviour
{
    public CurvyGenerator Generator;
    public CurvySpline[] Splines;

    public PrefabPool PrefabPool;
    public PoolManager PoolManager;
    public ComponentPool ComponentPool;
    
    public CreateGameObject CreateGameObjectScript;
    public CreateMesh[] CreateMeshScripts;

    public bool IsReady;
    
    private void Awake()
    {
        Reset();
    }

    private IEnumerator Start()
    {
        // Generator must be found, since it is used here without a null check.
        Generator.Initialize(true);
        while (!Generator.IsInitialized)
        {
            yield return null;
        }

        while (!IsSplinesReady())
        {
            yield return null;
        }

        // Disabling happens only after everything has initialized. The pools are null-checked, but
        // the generator and splines are not.
        DisableSplines();
        DisablePools();
        DisableGenerator();

        IsReady = true;
    }

    private bool IsSplinesReady()
    {
        // An empty array counts as ready. GetComponentsInChildren returns an empty array rather
        // than null when nothing is found.
        if (Splines == null)
        {
            return false;
        }
        
        bool ready = true;

        foreach (CurvySpline spline in Splines)
        {
            if (!spline.IsInitialized)
            {
                ready = false;
            }
        }

        return ready;
    }

    private void DisableSplines()
    {
        if (Splines == null)
        {
            return;
        }

        foreach(CurvySpline spline in Splines)
        {
            spline.enabled = false;
        }
    }

    private void DisablePools()
    {
        if (PrefabPool != null)
        {
            PrefabPool.enabled = false;
        }

        if (PoolManager != null)
        {
            PoolManager.enabled = false;
        }

        if (ComponentPool != null)
        {
            ComponentPool.enabled = false;
        }
    }

    private void DisableGenerator()
    {
        Generator.enabled = false;
    }

    private void Reset()
    {
        Generator = GetComponentInChildren<CurvyGenerator>();
        Splines = GetComponentsInChildren<CurvySpline>();

        PrefabPool = GetComponentInChildren<PrefabPool>();
        PoolManager = GetComponentInChildren<PoolManager>();
        ComponentPool = GetComponentInChildren<ComponentPool>();
        CreateGameObjectScript = GetComponentInChildren<CreateGameObject>();
        CreateMeshScripts = GetComponentsInChildren<CreateMesh>();

        if (Generator != null)
        {
            // AutoRefresh is turned off on every Reset, so the generator does not rebuild by
            // itself after being collected.
            Generator.AutoRefresh = false;
        }
    }

    [ContextMenu("Add objects")]
    private void AddObjects()
    {
        Reset();
    }

    /// <summary>
    /// This and the mesh toggles use the references from the last Reset. If no CreateGameObject was
    /// found, this throws.
    /// </summary>
    [ContextMenu("DisableNavPoints")]
    private void DisableNavPoints()
    {
        CreateGameObjectScript.enabled = false;
    }

    [ContextMenu("EnableNavPoints")]
    private void EnableNavPoints()
    {
        CreateGameObjectScript.enabled = true;
    }

    [ContextMenu("DisableMeshScripts")]
    private void DisableMeshScripts()
    {
        foreach (CreateMesh mesh in CreateMeshScripts)
        {
            mesh.enabled = false;
        }
    }

    [ContextMenu("EnableMeshScripts")]
    private void EnableMeshScripts()
    {
        foreach (CreateMesh mesh in CreateMeshScripts)
        {
            mesh.enabled = true;
        }
    }
}
