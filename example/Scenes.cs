/*
 * Builds each scene in code: Register maps "Title" and "PizzaGuy" to builder methods, which
 * SceneManager.Load calls after clearing the engine. PizzaGuy wires the player, box pile, drunk
 * template, spawner, light and shader helper to one another, and keeps the ones Game.Status and
 * the tests read in static fields.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>Builds the game's two scenes from its scripts, with blank art, as the engine's scene files would.</summary>
public static class Scenes
{
    /// <summary>
    /// Replaced on each load of PizzaGuy; after a return to Title they still name the old scene's
    /// objects.
    /// </summary>
    public static PeoplePizzaControl player;
    public static MeshRenderer pile;
    public static DrunkAssSpawner spawner;
    public static Light partyLight;

    public static void Register()
    {
        SceneManager.scenes["Title"] = Title;
        SceneManager.scenes["PizzaGuy"] = PizzaGuy;
    }

    static void Title()
    {
        var title = new GameObject("Title");
        title.AddComponent<LoadScene>();
        title.AddComponent<Quit>();
    }

    static void PizzaGuy()
    {
        var body = new GameObject("Player");
        body.AddComponent<SphereCollider>();
        body.AddComponent<Player>();
        // The object is already in Engine.objects, so Awake runs inside AddComponent, before the
        // fields below are set; Start, sent on the next frame, sees them.
        player = body.AddComponent<PeoplePizzaControl>();
        player.rayOrigin = Child(body, "RayOrigin", 0f);
        player.pizzaSpotRight = Child(body, "PizzaSpotRight", 0.5f);
        player.pizzaSpotLeft = Child(body, "PizzaSpotLeft", -0.5f);
        player.pizzasLeft = new List<GameObject>();
        player.pizzasright = new List<GameObject>();
        player.pizzaPrefab = Prefab("PizzaBox");
        player.pizzaPrefab.AddComponent<Rigidbody>();
        // At the 0.02-second step, a 0.5-second clip keeps its AudioSource playing for 25 frames.
        player.pickupBoxSound = new AudioClip { name = "pickup", length = 0.5f };
        player.dropBoxSound = new AudioClip { name = "drop", length = 0.5f };
        player.numCash = new GameObject("Cash").AddComponent<Text>();
        player.numPizza = new GameObject("Sold").AddComponent<Text>();
        player.money = new GameObject("Money").AddComponent<ParticleSystem>();
        player.money.transform.position = new Vector3(0f, 0f, 20f);
        player.moneyDistance = 3f;

        var pileObject = new GameObject("PizzaBoxPile") { tag = "PizzaBoxPile" };
        pileObject.transform.position = new Vector3(0f, 0f, 4f);
        pileObject.AddComponent<SphereCollider>();
        pile = pileObject.AddComponent<MeshRenderer>();
        pile.material = new Material { name = "default" };
        pileObject.AddComponent<Highlight>().highlightColor = new Material { name = "highlight" };

        GameObject drunk = Prefab("DrunkAss");
        drunk.tag = "DrunkAss";
        drunk.AddComponent<SphereCollider>();
        var movement = drunk.AddComponent<DrunkAssMovement>();
        // One Rigidbody serves as the body, the head and both feet.
        movement.rigidBody = movement.head = movement.leftFoot = movement.rightFoot = drunk.AddComponent<Rigidbody>();
        movement.pizzaSounds = new List<AudioClip> { new AudioClip { name = "taunt", length = 0.5f } };

        spawner = new GameObject("DrunkAssSpawner").AddComponent<DrunkAssSpawner>();
        spawner.drunkAssPrefab = drunk;
        spawner.treePrefab = Prefab("Tree");
        spawner.bottlePrefab = Prefab("Bottle");
        spawner.player = body;
        player.drunkAssSpawner = spawner;

        // GetComponent finds a Light only if adding PartyLight added one through a
        // RequireComponent attribute; otherwise partyLight is null.
        partyLight = new GameObject("PartyLight").AddComponent<PartyLight>().GetComponent<Light>();
        partyLight.color = new Color(1f, 0.2f, 0.35f);
        var shader = new GameObject("ShaderHelper").AddComponent<ShaderHelper>();
        shader.ShadowTint = new Color(0.1f, 0f, 0.3f);
        shader.ShadowClip = 0.5f;
        new GameObject("Quit").AddComponent<Quit>();
    }

    static Transform Child(GameObject parent, string name, float x)
    {
        Transform child = new GameObject(name).transform;
        child.parent = parent.transform;
        child.localPosition = new Vector3(x, 0f, 0f);
        return child;
    }

    /// <summary>An object outside the scene, which doesn't run; its copies do.</summary>
    static GameObject Prefab(string name)
    {
        var prefab = new GameObject(name);
        // Removed right after the constructor adds it, so later AddComponent calls send no Awake,
        // and raycasts and contacts, which look only at Engine.objects, skip it; Instantiate's
        // copy is added back and gets Awake for each component.
        Engine.objects.Remove(prefab);
        return prefab;
    }
}
