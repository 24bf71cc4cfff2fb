/*
 * Keeps the area around the player's truck active once a session is running. FixedUpdate picks the
 * current road block on first use, then at most every twelfth call checks whether the truck has
 * left it and switches to a nearer block. Switching activates that block and everything within
 * four connection hops, resets destructibles, and sets lights by hour and gas stations by game
 * mode. Outside the tutorial it also runs a coroutine that spawns NPC traffic ahead of the player
 * up to Density. It puts the truck back on its last good pose after two seconds stuck off the
 * ground.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WorldManager : MonoBehaviour {
	
	public static WorldManager instance;

	public NodeNetwork RoadBlockConnections;

	/// <summary>
	/// Rises with each spawn and falls, clamped at zero, on despawn or removal; FixedUpdate starts
	/// spawning while it is below Density.
	/// </summary>
	public int curNPCs = 0;

	public List<RoadBlock> AllBlocks = new List<RoadBlock>();
    public List<RoadBlock> AlwaysActiveBlocks = new List<RoadBlock>();
    public int Density = 20;

	private List<NPC> activeNPCs = new List<NPC>();
	private List<RoadBlock> curActiveRoadblocks = new List<RoadBlock>();
	/// <summary>
	/// True while the SpawnNPCs coroutine runs, so FixedUpdate does not start a second one.
	/// </summary>
	private bool spawningNPCs = false;

	public Material RoadAtlas;
	public Material GrassAtlas;
    public Material MountainAtlas;
	public Texture ChristmasRoads;
	public Texture NormalRoads;
	public Texture ChrismasGrass;
	public Texture NormalGrass;

    public Transform SuperSpawn;

    private bool startFlippedTimer;
    /// <summary>
    /// Time the truck has spent off the ground below speed 5; at 2 seconds the car is reset.
    /// </summary>
    private float flippedTimer;
    //ignores
    Vector3 lastPosition = Vector3.zero;
    /// <summary>
    /// With lastPosition, the last pose seen while grounded or moving; while the position is still
    /// zero, ResetCarPosition falls back to the plain reset.
    /// </summary>
    Vector3 lastRotation = Vector3.zero;
	// Use this for initialization
	void OnEnable () {
        if (instance != null) {
            return;
        }
        instance = this;
	}


	public void SetEnvironment ()
	{
		if (GameData.instance.curMission.isChristmas) {
			RoadAtlas.mainTexture = ChristmasRoads;
			GrassAtlas.mainTexture = ChrismasGrass;
			MountainAtlas.mainTexture = ChrismasGrass;
		} else {
			RoadAtlas.mainTexture = NormalRoads;
			GrassAtlas.mainTexture = NormalGrass;
			MountainAtlas.mainTexture = NormalGrass;
		}
	}

    IEnumerator SpawnNPCs() {
        spawningNPCs = true;
        // Density is read once, so a change during spawning takes effect on the next run.
        int curDensity = Density;
        while (activeNPCs.Count < curDensity ) {
            List<NPC> curActive = new List<NPC>(activeNPCs);
            List<NodeNetwork.Cell> possibleCells = new List<NodeNetwork.Cell>();
            var curBlock = GameData.instance.curBlock;
            foreach (var cell in curBlock.myNodeNetwork.Cells) {
                if (cell.Nodes.Count == 0) {
                    continue;
                }
                    Vector3 dist = curBlock.Pivot.position + cell.Pivot - GameData.instance.curPlayer.transform.position;
                    // A cell qualifies if its pivot is more than about 122 units away (squared
                    // distance over 15000) and more than 25 units ahead along the truck's forward
                    // direction.
                    if (dist.sqrMagnitude > 15000 && Vector3.Dot(GameData.instance.curPlayer.transform.forward, dist) > 25) {
                        possibleCells.Add(cell);
                    }
            }
            if (possibleCells.Count > 0) {
                int randomCell = UnityEngine.Random.Range(0, possibleCells.Count);
                var randomNode = UnityEngine.Random.Range(0, possibleCells[randomCell].Nodes.Count);
                Node node = possibleCells[randomCell].Nodes[randomNode];
                if (node != null) {
                    bool spawn = true;
                    // A node is rejected when any NPC is within about 31.6 units (squared distance
                    // under 1000) or the player is within 50; one attempt runs every half second,
                    // so a rejected attempt only delays the next.
                    foreach (NPC other in curActive) {
                        if (!other) { continue; }
                        if ((other.transform.position - node.transform.position).sqrMagnitude < 1000 ) {
                            spawn = false;
                        }
                    }
                    if ((GameData.instance.curPlayer.transform.position - node.transform.position).sqrMagnitude < 50 * 50) {
                        spawn = false;
                    }
                    if (spawn) {
                        curNPCs++;
                        SpawnNPC(node);
                    }
                }
            }
            yield return new WaitForSeconds(0.5f);
        }
        spawningNPCs = false;
        yield return null;
    }

    private void SpawnNPC(Node node) {
        GameObject NewNPC = SpawnManager.instance.SpawnNPC();
        NewNPC.GetComponent<NPC>().SetNode(node, GameData.instance.curBlock.NPCSpeed);
        NewNPC.SetActive(true);
        activeNPCs.Add(NewNPC.GetComponent<NPC>());
    }


	public void DespawnNPC (NPC npc)
	{
		// Clamped to 0..999 so a repeated despawn cannot push the count negative.
		curNPCs = Mathf.Clamp (curNPCs - 1, 0, 999);
		activeNPCs.Remove (npc);
		SpawnManager.instance.DespawnNPC (npc.gameObject);
	}

	public void CheckRemove (NPC npc)
	{
		if (activeNPCs.Contains (npc)) {
			curNPCs = Mathf.Clamp (curNPCs - 1, 0, 999);
			activeNPCs.Remove (npc);
		}
	}

    public void ClearWorld() {
        List<NPC> despawn = new List<NPC>(activeNPCs);
        foreach (NPC npc in despawn) {
            DespawnNPC(npc);
        }
        StopCoroutine("SpawnNPCs");
        curNPCs = 0;
        spawningNPCs = false;
    }

    void FixedUpdate() {
        if (!GameData.instance.GameStarted) {
            return;
        }
        if (!GameData.instance.curPlayer) {
            return;
        }
        // The world is set once the session runs with a truck near a road block.
        if (GameData.instance.curBlock == null) {
            // SetWorld may find no block within 200 units; the call then returns and tries again
            // on the next FixedUpdate.
            SetWorld();
            if (GameData.instance.curBlock == null) {
                return;
            }
        }
        
		if (!spawningNPCs && !GameData.instance.IsTutorial && curNPCs < Density) {
			StartCoroutine ("SpawnNPCs");
		}

        // reset car position when it is off the ground and nearly stopped for two seconds
        if (!GameData.instance.curPlayer.OnGround() && GameData.instance.GetSpeed() < 5) {
            startFlippedTimer = true;
        } else {
            startFlippedTimer = false;
            flippedTimer = 0;
            lastPosition = GameData.instance.curPlayer.transform.position;
            lastRotation = GameData.instance.curPlayer.transform.eulerAngles;
        }
        if (startFlippedTimer) {
            // Time.deltaTime inside FixedUpdate gives the fixed step, so the timer accumulates
            // physics time.
            flippedTimer += Time.deltaTime;
            if (flippedTimer >= 2) {
                ResetCarPosition();
                flippedTimer = 0;
                startFlippedTimer = false;
            }
        }
        // updateSkip climbs from 0 to 11, and the twelfth call runs the block checks and resets
        // it.
        if (updateSkip > 10) {
            updateSkip = 0;
            if (GameData.instance.curBlock == null) {
                return;
            }
            // Beyond 200 units from the current block's pivot, a full search over AllBlocks
            // replaces the neighbour search.
            if ((GameData.instance.curBlock.Pivot.transform.position - GameData.instance.curPlayer.transform.position).sqrMagnitude >= 200 * 200) {
                SetNewBestBlock();
                return;
            }

            // When the block pivot lies behind the truck (projection on forward below -0.25), the
            // nearest connected block that is ahead and within 200 units becomes current.
            if (GameData.instance.curBlock && Vector3.Dot(GameData.instance.curPlayer.transform.forward, GameData.instance.curBlock.Pivot.transform.position - GameData.instance.curPlayer.transform.position) < -0.25f) {
                float savedLength = 0;
                RoadBlock newBlock = null;
                foreach (RoadBlock block in GameData.instance.curBlock.RoadBlockConnections) {
                    if (Vector3.Dot(GameData.instance.curPlayer.transform.forward,
                        block.Pivot.transform.position - GameData.instance.curPlayer.transform.position) < 0) {
                        continue;
                    }
                    float newLength = (block.Pivot.transform.position - GameData.instance.curPlayer.transform.position).sqrMagnitude;
                    if (newLength > 200 * 200) { continue; }
                    if (!newBlock || newLength < savedLength) {
                        newBlock = block;
                        savedLength = newLength;
                    }
                }
                if (newBlock) {
                    SetNewBlock(newBlock);
                } else {
					Debug.Log("No suitable better block");
                    // With no candidate, the next check is pushed back: from -150 the counter
                    // needs 161 calls to pass 10, so the check runs on the 162nd call.
                    updateSkip = -150;
                }
            }
        } else {
            updateSkip++;
        }
    }
    public void ResetCarPosition() {
        if (lastPosition != Vector3.zero) {
            GameData.instance.curPlayer.ResetCar(lastPosition, lastRotation);
        } else {
            GameData.instance.curPlayer.ResetCar();
        }
    }

    public void SetNewBlock(RoadBlock newBlock) {
		// UpdateCurBlock is called here before the neighbourhood changes and again at the end
		// after activation.
		RoadBlock oldBlock = GameData.instance.curBlock;
		GameData.instance.UpdateCurBlock(newBlock);
		if (!GameData.instance.IsTutorial) {
			// Outside the tutorial, previously active blocks are hidden unless they have a
			// location; in the tutorial none are hidden.
			foreach (RoadBlock block in curActiveRoadblocks) {
                if (block.myLocation != null) {

                } else {
                    block.gameObject.SetActive(false);
                }
			}
		}
		curActiveRoadblocks.Clear();
        List<RoadBlock> AllRoadBlocks = new List<RoadBlock>();
        AllRoadBlocks.Add(newBlock);
        // Collects the new block and everything up to four connection hops away; blocks reachable
        // by several paths are added more than once and so are activated and reset again.
        AllRoadBlocks.AddRange(newBlock.RoadBlockConnections);
        foreach (RoadBlock f in newBlock.RoadBlockConnections) {
            AllRoadBlocks.Add(f);
            foreach (RoadBlock block in f.RoadBlockConnections) {
                AllRoadBlocks.Add(block);
                AllRoadBlocks.AddRange(block.RoadBlockConnections);
                foreach (RoadBlock blo in block.RoadBlockConnections) {
                    AllRoadBlocks.Add(blo);
                    AllRoadBlocks.AddRange(blo.RoadBlockConnections);
                }
            }
        }
        curActiveRoadblocks = new List<RoadBlock>(AllRoadBlocks);
        // set the blocks based on the time
        bool isDay = GameData.instance.Hour > 5 && GameData.instance.Hour < 19;
        foreach (RoadBlock block in AllRoadBlocks) {
            block.gameObject.SetActive(true);
            block.ResetDestructibles();
            bool isRealistic = GameData.instance.gameState == GameData.GameState.Realistic;
            if (block.myGasStations.Count > 0) {
                foreach (GasStation station in block.myGasStations) {
                    station.gameObject.SetActive(isRealistic);
                }
            }
            foreach (GameObject obj in block.Lights) {
                obj.SetActive(!isDay);
            }
            foreach (Destructible dest in block.DestructibleLights) {
                dest.SetLight(!isDay);
            }
        }
        GameData.instance.UpdateCurBlock(newBlock);
    }

	public void SetWorld ()
	{
        // Always-active blocks are enabled before the nearest block is chosen, and the environment
        // textures are set on each world setup.
        foreach (var block in AlwaysActiveBlocks) {
            block.gameObject.SetActive(true);
        }
        SetNewBestBlock();
        SetEnvironment();
	}

    /// <summary>
    /// Before tutorial step 4 the start block is forced. Otherwise the nearest block within 200
    /// units is chosen, and none found keeps the current block.
    /// </summary>
    private void SetNewBestBlock() {
        RoadBlock block = null;
        // always start with the start block in tutorial
        if (GameData.instance.IsTutorial && TutorialManager.instance.GetTutState() < 4) {
            block = TutorialManager.instance.StartBlock;
            Debug.Log("CLOSEST BLOCK HERE: " + block);
        } else {
            float savedLength = 0f;
            RoadBlock newBlock = null;
            foreach (RoadBlock rBlock in AllBlocks) {
                float newLength = (rBlock.Pivot.transform.position - GameData.instance.curPlayer.transform.position).sqrMagnitude;
                if (newLength > 200 * 200) { continue; }
                if (!newBlock || newLength < savedLength) {
                    newBlock = rBlock;
                    savedLength = newLength;
                }
            }
            if (newBlock) {
                block = newBlock;
            }
        }
        if (block) {
            SetNewBlock(block);
        }
    }

    private int updateSkip = 0;
}
