/*
 * Registry of the tool instances created in this scene. Ids 122–130 map to prefabs under
 * Resources/Tools. LoadTool reuses or creates a tool, moves it off any previous tractor, replaces
 * the target tractor's device and links the two both ways. getNextToolId cycles through the owned
 * tools that are not yet in the scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class Tools : MonoBehaviour {
	
	public static Tools instance;

	/// <summary>
	/// 本场景中已经出现过（加载过）的所有工具
	/// </summary>
    private List<BaseTool> lsTool;

    private Dictionary<int, string> dicIdToolName;

    private int[] arrayToolId = {
        122,
        123,
        124,
        125,
        126,
        127,
        128,
        129,
        130
    };

	void Awake() {
		instance = this;
        dicIdToolName = new Dictionary<int, string>();
        dicIdToolName.Add(122, "ToolSeeder1");
        dicIdToolName.Add(123, "ToolSeeder2");
        dicIdToolName.Add(124, "ToolSeeder3");
        dicIdToolName.Add(125, "ToolSpreader1");
        dicIdToolName.Add(126, "ToolSpreader2");
        dicIdToolName.Add(127, "ToolSpreader3");
        dicIdToolName.Add(128, "ToolCultivator1");
        dicIdToolName.Add(129, "ToolCultivator2");
        dicIdToolName.Add(130, "ToolCultivator3");

        lsTool = new List<BaseTool>();
	}

	/// <summary>
	/// 给拖拉机加载工具。如果这个工具是初次创建，则创建它；如果以前就创建过，看一下它是不是还挂着一个拖拉机，
	/// 如果是的话去掉这个拖拉机。（这个工具始终只能加到一个拖拉机上面。）
	/// 如果目的拖拉机上已经有工具，把那个销毁掉。
	/// 把这个工具挂到拖拉机上。
	/// </summary>
	/// <param name="toolId">工具ID.</param>
	/// <param name="machineId">拖拉机ID.</param>
	public void LoadTool(int toolId, int machineId, bool init) {
		// machineId must name a tractor, since the machine is later cast to BaseTractor.
		BaseMachine bm = Machines.instance.getMachineById(machineId);
		BaseTool curTool = null;
		// An existing tool is detached from its current tractor so it is never on two at once.
		if (isToolActive(toolId)) {
			curTool = getToolById(toolId);
			BaseTractor tractor = curTool.getTractor();
			if (tractor != null) {
				tractor.unloadDevice();
			}
		} else {
			curTool = InitTool(toolId);
		}
		// Any device already on the target is destroyed before the new one is loaded.
		if (bm.IsLoadDevice()) {
			bm.unloadAndDestroyDevice();
		}
		bm.loadDevice(curTool, init);
		curTool.loadMachine((BaseTractor)bm);
		// The attach message is only shown for non-init loads, so setup loads stay silent.
		if (!init) {
			if (curTool.isSeeder()) {
				DialogInfo.instance.openDialog("Sowing Machine attached.");
			} else if (curTool.isFertilizer()) {
				DialogInfo.instance.openDialog("Fertilizer Spreader attached.");
			} else {
				DialogInfo.instance.openDialog("Cultivator attached.");
			}
		}
	}

    public void UnloadTool(BaseTool tool) {
        // This only drops the tool from the registry, so isToolActive reports false for its id
        // afterwards.
        lsTool.Remove(tool);
    }

	public BaseTool InitTool(int id) {
		// An id outside 122–130 throws here because the dictionary has no entry for it.
		string str = "Tools/" + dicIdToolName[id];
		Object o = Resources.Load(str, typeof(GameObject));
		GameObject go = Instantiate(o) as GameObject;
		// New tools are parented under this object and recorded in lsTool.
		go.transform.parent = transform;
		BaseTool tool = go.transform.GetComponent<BaseTool>();
        lsTool.Add(tool);
		o = null;
		return tool;
	}

	public bool isToolActive(int id) {
		if (getToolById(id) != null) {
			return true;
		} else {
			return false;
		}
	}

	/// <summary>
	/// First searches the ids after lastId for an owned tool not yet in the scene, then wraps
	/// around to those before it, and falls back to lastId. For example, if 122, 124 and 128 are
	/// owned and 124 is active, 124 gives 128 and 128 gives 122.
	/// </summary>
	public int getNextToolId(int lastId) {
        bool isFind = false;
        for (int i = 0; i < arrayToolId.Length; i++) {
            if (!isFind) {
                if (arrayToolId[i] == lastId) {
                    isFind = true;
                }
            } else {
				if (Global.dicMachineOwn[arrayToolId[i]] == 1) {
					if (!isToolActive(arrayToolId[i])) {
						return arrayToolId[i];
					}
				}
            }
        }
		isFind = false;
		// If lastId is not in the list, this pass scans every id.
		for (int i = 0; i < arrayToolId.Length; i++) {
			if (!isFind) {
				if (arrayToolId[i] == lastId) {
					return lastId;
				} else {
					if (Global.dicMachineOwn[arrayToolId[i]] == 1) {
						if (!isToolActive(arrayToolId[i])) {
							return arrayToolId[i];
						}
					}
				}
			}
		}
		return lastId;
	}

	public BaseTool getToolById(int id) {
        for (int i = 0; i < lsTool.Count; i++) {
            if (lsTool[i].toolID == id) {
                return lsTool[i];
            }
        }
        return null;
	}

	public Vector3 getToolPosition(int id) {
		BaseTool tool = getToolById(id);
		if (tool != null) {
			return tool.transform.position;
		} else {
            // A tool that is not in the scene gives the origin.
            return Vector3.zero;
		}
	}
}
