/*
 * Builds and runs a hex-shaped combat grid on a Unity GameObject. Init creates a Height-by-Width
 * array of HexClass tiles, lays them out in staggered columns and stores six neighbour coordinates
 * for each hex; every later search walks these lists instead of recomputing offsets.
 * SetBattleTerrain paints terrain and scatters objects based on the party's map position, then
 * carves paths through objects so open hexes stay connected. Range searches flood-fill over the
 * neighbour lists using per-hex MOVE_ scratch fields, which ClearMovementCalcs resets, so two
 * searches must not interleave. UpdateGrid must be called every frame to animate flashing
 * highlights and grid shakes, while the positioning methods keep GridPosition as the grid's
 * logical offset and clamp it to the visible window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class CombatGridClass : MonoBehaviour {
	/// <summary>
	/// Flash types index HexFlashColors; a hex flash value of 0 means not flashing, and UpdateGrid
	/// skips it.
	/// </summary>
	public const int FLASH_SETUP = 1;
	public const int FLASH_ENEMYTURN = 2;
	public const int FLASH_ALLYTURN = 3;
	public const int FLASH_TARGET = 4;
	public const int FLASH_INFO = 5;
	public const int FLASH_RANGE = 6;
	public const int FLASH_AREA = 7;

	/// <summary>
	/// Sorting order last passed to SetHexLenseOrder; the two lens sprites are sorted relative to
	/// it.
	/// </summary>
	int lenseorder;
	public GameObject HexLense;
	public GameObject LenseTop;
	public GameObject LenseBottom;
	
	/// <summary>
	/// Grid size in hexes; it must be set before Init, because Init sizes the Hexes array from it.
	/// </summary>
	public int Width;
	public int Height;
	public GameObject Debug_LinePoints;
	public Sprite[] TileGFX;
	public Sprite[] ObjectGFX;

	Vector2 hexsize;
	float Timer_Flash;

	// classes
	CombatTerrainClass CombatTerrain;


	// public
	public HexFlashClass[] HexFlashColors;
	/// <summary>
	/// Indexed [y, x], row first, while most methods here take x before y.
	/// </summary>
	public HexClass[,] Hexes;

	// private
	GameObject Ptr_GridObj;
	CombatEngine Ptr_CombatEngine;
	CameraFunc Ptr_CamFunct;
	bool initialized;
	/// <summary>
	/// Reference screen and window sizes in pixels, turned into world units by PixelsPerUnit inside
	/// ClipOutOfBounds.
	/// </summary>
	float ScreenWidth = 1136;
	float ScreenHeight = 640;
	float WindowWidth = 800;
	float WindowHeight = 580;
	float PixelsPerUnit = 100.0f;
	/// <summary>
	/// Logical grid offset. Shaking moves the transform without changing this, so GetPos and
	/// ConvertToGridPos ignore shake displacement.
	/// </summary>
	Vector2 GridPosition = new Vector2(0,0);
	/// <summary>
	/// Layout as fractions of the hex sprite size: columns sit 0.85 widths apart, rows 0.64 heights
	/// apart, and odd columns are raised 0.32 heights, half a row, so neighbouring columns
	/// interlock.
	/// </summary>
	float ystagger = 0.32f;
	float xadd = 0.85f;
	float yadd = 0.64f;

	// shaking grid
	bool shakethegrid;
	/// <summary>
	/// True for the endless shake from StartShakingGrid, false for the counted shake from
	/// ShakeTheGrid.
	/// </summary>
	bool continiousshake;
	float shakegridtimer;
	float shakegriddelay;
	float shakegridinterval;
	int shakecounter;
	int shakes;
	float shakeoffset;
	float shakeoffsetadd;
	float shakeoffsetrandom;
	/// <summary>
	/// Rest position captured when a shake starts and restored when it ends.
	/// </summary>
	Vector2 shakeposition = new Vector2();

	public void Init(GameObject Ptr_Hex, GameObject Ptr_GObj, CombatEngine Ptr_CombEngn) {
		// Repeat calls return early, so the grid is never rebuilt over existing hexes.
		if (initialized) {
			return;
		}
		initialized = true;

		Ptr_CombatEngine = Ptr_CombEngn;
		Ptr_CamFunct = Ptr_CombatEngine.Ptr_MapEngineObj.GetComponent<MapEngine>().CameraObj.GetComponent<CameraFunc>();

		InitFlashColors();

		CombatTerrain = new CombatTerrainClass();
		CombatTerrain.Init();

		Ptr_GridObj = Ptr_GObj;
		// Hexes is created only here, so every other member that indexes it depends on Init having
		// run.
		Hexes = new HexClass[Height, Width];
		Debug.Log("Width = " + Width + " Height = " + Height);
		
		Vector2 topleft = new Vector2(0,0);
		hexsize = Ptr_Hex.GetComponent<SpriteRenderer>().size;

		int fakeid = 1;

		int draworder = 20;
		// Rows are built from the highest j down, and each row's draw order is 40 above the one
		// built before it, so lower rows sort in front. Odd columns get 10 less because they sit
		// half a row higher. Example with Height 3: row 2 gets 20, row 1 gets 60, row 0 gets 100,
		// and their odd columns get 10, 50 and 90.
		for (int j = (Height - 1); j >= 0; j--) {
			for (int i = 0; i < Width; i++) {
				float stagger = 0.0f;

				int itemdraworder = draworder;

				if ((i % 2) > 0) {
					stagger = ((float)hexsize.y * ystagger);
					itemdraworder -= 10;
				}

				Hexes[j,i] = new HexClass();
				Hexes[j,i].Create(fakeid++, itemdraworder, i, j, Ptr_Hex, Ptr_GridObj, Ptr_CombatEngine.Ptr_UnitTextObj);
				// Example: hex (3,1) lands at x = 3 × 0.85 widths and y = 0.64 + 0.32 heights, the
				// extra 0.32 coming from its odd column.
				Vector2 addvector = new Vector2(topleft.x + (hexsize.x * xadd * i), topleft.y + (hexsize.y * yadd * j) + stagger);
				
				Hexes[j,i].SetPos(addvector);
				Hexes[j,i].ResetHexColor();
				Hexes[j,i].StopFlash();
			}
			draworder += 40;
		}
		// Each hex gets exactly six neighbour entries in a fixed direction order. Off-grid
		// neighbours are stored as (-1,-1) rather than dropped, so slot k always means the same
		// direction, which GetHexLine relies on.
		for (int j = 0; j < Height; j++) {
			for (int i = 0; i < Width; i++) {
				for (int k = 0; k < 6; k++) {
					int x = i;
					int y = j;

					// Slots are 0 upper-left, 1 up (y+1), 2 upper-right, 3 lower-right, 4 down
					// (y-1) and 5 lower-left, with larger y drawn higher. Odd columns use the row
					// above for their side neighbours because they are raised half a row.
					switch (k) {
						case 0:
							if ((i % 2) > 0) {
								x -= 1;
								y += 1;
							} else {
								x -= 1;
							}
							break;
						case 1:
							y += 1;
							break;
						case 2:
							if ((i % 2) > 0) {
								y += 1;
								x += 1;
							} else {
								x += 1;
							}
							break;
						case 3:
							if ((i % 2) > 0) {
								x += 1;
							} else {
								x += 1;
								y -= 1;
							}
							break;
						case 4:
							y -= 1;
							break;
						case 5:
							if ((i % 2) > 0) {
								x -= 1;
							} else {
								x -= 1;
								y -= 1;
							}
							break;
						default:
							break;
					}

					if (!IsValidHex(x, y)) {
						x = -1;
						y = -1;
					}
					Hexes[j,i].AdjHexes.Add(new Coords(x,y));
				}
			}
		}

		// Starts the view at grid (0,0), clipped into the window.
		SetPos(new Vector2(0,0));
	}

	/// <summary>
	/// Picks the battle terrain from the map object under the party and falls back to the map tile
	/// when the object maps to no combat tile. If neither yields a combat tile (-1), the grid is
	/// left as it was.
	/// </summary>
	public void SetBattleTerrain(MapEngine.SaveDataClass Ptr_SaveData) {
		Coords mappos = Ptr_SaveData.PlayerParty.GetMapPos();
		int tile = Ptr_SaveData.Maps[Ptr_SaveData.currentmap].GetObjectAt(mappos.x, mappos.y);

		// if no object, then check for underlying tile
		CombatTerrainClass.CombatTileInfo terrain = CombatTerrain.GetCombatTileInfoForMapTile(tile);
		if (tile != -1) {
			terrain = CombatTerrain.GetCombatTileInfoForMapTile(tile);
		}

		int tiletile = Ptr_SaveData.Maps[Ptr_SaveData.currentmap].GetTileAt(mappos.x, mappos.y);
		if (terrain.combattile == -1 && tiletile != -1) {
			terrain = CombatTerrain.GetCombatTileInfoForMapTile(tiletile);
		}

		// Entry 0 is the main terrain. Later entries come from the eight surrounding map tiles and
		// are collected only when the main terrain's add_surrounding_tiles is set.
		List<CombatTerrainClass.CombatTileInfo> AdjacentTerrain = new List<CombatTerrainClass.CombatTileInfo>();
		if (terrain.combattile != -1) {
			AdjacentTerrain.Add(terrain);

			if (AdjacentTerrain[0].add_surrounding_tiles) {
				for (int x = -1; x <= 1; x++) {
					for (int y = -1; y <= 1; y++) {
						if (x == 0 && y == 0) { continue; }
						int newx = mappos.x + x;
						int newy = mappos.y + y;
						tiletile = Ptr_SaveData.Maps[Ptr_SaveData.currentmap].GetTileAt(newx, newy);
						if (tiletile != -1) {
							AdjacentTerrain.Add(CombatTerrain.GetCombatTileInfoForMapTile(tiletile));
						}
					}
				}
			}

			// main terrain
			for (int t = 0; t < AdjacentTerrain.Count; t++) {
				// The main terrain covers every hex, and later entries overwrite random patches on
				// top of it.
				if (t == 0) {
					for (int y = 0; y < Height; y++) {
						for (int x = 0; x < Width; x++) {
							Hexes[y,x].ChangeTerrain(AdjacentTerrain[t].combattile, TileGFX[AdjacentTerrain[t].combattile]);
						}
					}
				} else {
					if (AdjacentTerrain[t].add_surrounding_tiles) {
						// start with some random points
						List<Coords> ShapeCoords = new List<Coords>();
						// The loop bound calls Random.Range again on every check, so the number of
						// seeds is random and can be zero, which leaves no patch.
						for (int i = 0; i < UnityEngine.Random.Range(0, 5); i++) {
							int y = UnityEngine.Random.Range(0, Height);
							int x = UnityEngine.Random.Range(0, Width);
							ShapeCoords.Add(new Coords(x,y));
						}

						// The spread chance starts at 60% and drops 10 points after each shape
						// point is processed, never going below 10, so patches thin out as they
						// grow. For example, the third point processed spreads with 40%. A point
						// may be added more than once, which only repaints the same hex.
						int chancetospreadterrain = 60;
						for (int i = 0; i < UnityEngine.Random.Range(0, 5); i++) {
							List<Coords> NewCoords = new List<Coords>();
							for (int j = 0; j < ShapeCoords.Count; j++) {
								List<Coords> AdjHexes = Hexes[ShapeCoords[j].y,ShapeCoords[j].x].AdjHexes;
								for (int k = 0; k < AdjHexes.Count; k++) {
									if (IsValidHex(AdjHexes[k].x, AdjHexes[k].y)) {
										int chance = UnityEngine.Random.Range(1, 101);
										if (chance <= chancetospreadterrain) {
											NewCoords.Add(new Coords(AdjHexes[k].x, AdjHexes[k].y));
										}										
									}
								}
								chancetospreadterrain -= 10;
								if (chancetospreadterrain < 10) {
									chancetospreadterrain = 10;
								}
							}
							ShapeCoords.AddRange(NewCoords);
						}

						for (int l = 0; l < ShapeCoords.Count; l++) {
							Hexes[ShapeCoords[l].y,ShapeCoords[l].x].ChangeTerrain(AdjacentTerrain[t].combattile,  TileGFX[AdjacentTerrain[t].combattile]);
						}
					}
				}
			}

			// Each terrain type may receive objects on up to 45% of the hexes it covers, using
			// integer division: 30 hexes give 30 × 45 / 100 = 13.
			foreach (CombatTerrainClass.CombatTileInfo t in CombatTerrain.TileLUT) {
				t.objectnumber = 0;
				int numofoftile = 0;
				foreach (HexClass h in Hexes) {
					if (h.hextile == t.combattile) {
						numofoftile++;
					}
				}
				int objects = numofoftile * 45 / 100;
				t.objectnumber = objects;
			}

			// random objects	
			foreach(HexClass h in Hexes) {
				h.RemoveObject();
				if (h.hextile != -1) {
					CombatTerrainClass.CombatTileInfo ct = CombatTerrain.TileLUT[h.hextile];
					if (ct.objectnumber > 0) {
						int usechance = UnityEngine.Random.Range(1, 101);
						if (usechance <= ct.objectchance) {
							if (ct.objects.Count > 0) {
								int indexforobj = UnityEngine.Random.Range(0, ct.objects.Count);
								int o = ct.objects[indexforobj];
								h.PutObject(o, CombatTerrain.ObjectLUT[o].offset, ObjectGFX[CombatTerrain.ObjectLUT[o].graphic]);
								ct.objectnumber--;
							}
						}
					}
				}
			}

			// This snapshot of open hexes is taken once, before the connectivity pass below clears
			// any objects.
			List<Coords> AllNoObjectHexes = new List<Coords>();
			foreach(HexClass h in Hexes) {
				if (h.hexobject == -1) {
					AllNoObjectHexes.Add(new Coords(h.posx, h.posy));
				}
			}

			// From each open hex, a flood fill blocked only by objects, with a range large enough
			// to be unlimited, finds the reachable region. If that region is smaller than the set
			// of open hexes, some are cut off and a path is carved to the nearest one.
			foreach(HexClass h in Hexes) {
				if (h.hexobject == -1) {
					List<Coords> FoundHexes = FindHexesForRange(h.posx, h.posy, Width * Height * 100, false, true, -1, false, false, false);

					if (FoundHexes.Count < AllNoObjectHexes.Count) {
						// map mask
						List<Coords> MaskHexes = new List<Coords>();
						foreach (Coords c in AllNoObjectHexes) {
							MaskHexes.Add(new Coords(c.x, c.y));
						}

						foreach (Coords f in FoundHexes) {
							MaskHexes.RemoveAll(hE => hE.x == f.x && hE.y == f.y);
						}

						// shuffle list
						UsefulFunctions.ShuffleList(FoundHexes);
						UsefulFunctions.ShuffleList(MaskHexes);

						int ClosestHexin = Width * Height * 10;
						Coords ClosestHexToMask = new Coords();
						Coords ClosestMaskHex = new Coords();
						bool ListFound = false;
						foreach (Coords f in FoundHexes) {
							foreach (Coords m in MaskHexes) {
								// Distance here is the sum of the column and row differences, not
								// a true hex distance.
								int x = Mathf.Abs(f.x - m.x);
								int y = Mathf.Abs(f.y - m.y);
								int score = x + y;

								if (score < ClosestHexin) {
									ClosestHexToMask = f;
									ClosestMaskHex = m;
									ClosestHexin = score;
									ListFound = true;
								}
							}
						}

						// hexes with objects
						if (ListFound) {
							// Walks from the reachable hex toward the cut-off hex one neighbour at
							// a time, always taking the neighbour closest to the target by the
							// same measure. It removes any object on each hex it steps onto, which
							// opens a corridor.
							Coords c = ClosestHexToMask;
							bool done = false;
							while (!done) {
								c = GetClosestHexInList(ClosestMaskHex, Hexes[c.y, c.x].AdjHexes);
								Hexes[c.y, c.x].RemoveObject();
								if (c.x == ClosestMaskHex.x && c.y == ClosestMaskHex.y) {
									done = true;
								}
							}
						}
					}
				}
			}
		}
	}

	void Swap(List<Coords> list, int i, int j) {
	    Coords temp = list[i];
	    list[i] = list[j];
	    list[j] = temp;
	}

	/// <summary>
	/// Returns the entry with the smallest column-plus-row distance to hex, and the earliest entry
	/// wins ties. Width × Height × 10 is a starting score larger than any on-grid distance. hexlist
	/// must not be empty.
	/// </summary>
	Coords GetClosestHexInList(Coords hex, List<Coords> hexlist) {
		Coords ClosestHex = hexlist[0];
		int ClosestHexin = Width * Height * 10;

		foreach (Coords c in hexlist) {
			int x = Mathf.Abs(hex.x - c.x);
			int y = Mathf.Abs(hex.y - c.y);
			int score = x + y;

			if (score < ClosestHexin) {
				ClosestHex = c;
				ClosestHexin = score;
			}
		}
		
		return ClosestHex;
	}

	/// <summary>
	/// Angle between the drawn positions of two hexes, as UsefulFunctions computes it. Both
	/// coordinates must be on the grid.
	/// </summary>
	public float GetAngleBetween2Hexes(Coords h1, Coords h2) {
		Vector2 pos1 = Hexes[h1.y, h1.x].GetPos();
		Vector2 pos2 = Hexes[h2.y, h2.x].GetPos();
		float angle = UsefulFunctions.GetAngleBetween2Points (pos1, pos2);
		return angle;
	}

	public void ResetGridStuff() {
		SetPos(new Vector2(0,0));
	}

	/// <summary>
	/// Starts a counted shake of numberofshakes moves after delay seconds. If a shake is already
	/// running, the grid is first put back at its rest position so the new rest position is not
	/// captured mid-shake.
	/// </summary>
	public void ShakeTheGrid(float delay, int numberofshakes, float interval, float amount, float add) {
		if (shakethegrid) {
			Ptr_GridObj.transform.position = shakeposition;
		}
		shakethegrid = true;
		shakegridtimer = 0;
		shakegriddelay = delay;
		shakegridinterval = interval;
		shakecounter = 0;
		shakes = numberofshakes;
		shakeoffset = 0;
		shakeoffsetadd = amount;
		shakeoffsetrandom = add;
		shakeposition = Ptr_GridObj.transform.position;
		continiousshake = false;
	}

	/// <summary>
	/// Runs until StopShakingGrid. Unlike ShakeTheGrid, it captures the current transform position
	/// as it is.
	/// </summary>
	public void StartShakingGrid(float interval, float amount, float add) {
		shakegridtimer = 0;
		shakegridinterval = interval;
		shakeoffset = 0;
		shakecounter = 0;
		shakethegrid = true;
		continiousshake = true;
		shakeoffsetadd = amount;
		shakeoffsetrandom = add;
		shakeposition = Ptr_GridObj.transform.position;
	}

	/// <summary>
	/// Restores the rest position captured by the last shake start.
	/// </summary>
	public void StopShakingGrid() {
		shakethegrid = false;
		continiousshake = false;
		Ptr_GridObj.transform.position = shakeposition;
	}

	/// <summary>
	/// Takes elapsed seconds. Flash palettes step once per 0.1 s of accumulated time, and the timer
	/// resets to zero rather than carrying the remainder. All palettes advance together, so every
	/// hex with the same flash type shows the same frame; a six-frame palette cycles in 0.6 s.
	/// </summary>
	public void UpdateGrid(float time) {
		Timer_Flash += time;
		if (Timer_Flash >= 0.1f) {
			Timer_Flash = 0;
			for (int i = 0; i < HexFlashColors.Length; i++) {
				HexFlashColors[i].AdvanceIndex();
			}

			foreach(HexClass h in Hexes) {
				if (h.flash > 0) {
					int index = HexFlashColors[h.flash].GetIndex();
					h.SetFlashColor(HexFlashColors[h.flash].frames[index]);
				}
			}
		} 

		// Colour changes are updated on every call, independent of the flash tick.
		foreach (HexClass h in Hexes) {
			h.UpdateColorChange(time);
		}

		if (shakethegrid) {
			// Continuous mode alternates +y and -y each interval, moving by 0.05 plus a random
			// extra of up to shakeoffsetrandom. shakeoffset stays 0 in this mode, and x never
			// moves.
			if (continiousshake) {
				shakegridtimer += time;
				if (shakegridtimer >= shakegridinterval) {
					shakegridtimer = 0;
					float xoffset = 0.0f;
					float yoffset = 0.05f;
					yoffset += shakeoffset;
					yoffset += UnityEngine.Random.Range(0, shakeoffsetrandom);

					if ((shakecounter % 2) == 1) {
						yoffset = -yoffset;
						xoffset = -xoffset;
					}

					Ptr_GridObj.transform.position = new Vector2(shakeposition.x + xoffset, shakeposition.y + yoffset);
					shakecounter++;
					if (shakecounter > 1) { shakecounter = 0; }
				}
			} else {
				if (shakegriddelay > 0) {
					shakegriddelay -= time;
				} else {
					shakegriddelay = 0;
					shakegridtimer += time;
					if (shakegridtimer >= shakegridinterval) {
						shakegridtimer = 0;
						// Counted mode grows the offset by shakeoffsetadd for the first integer
						// half of the shakes and shrinks it afterwards. Example with 4 shakes and
						// amount a: move 0 uses a and is halved, move 1 uses 2a downward, move 2
						// uses a, and move 3 returns to rest.
						if (shakecounter < ((shakes * 50)/100)) {
							shakeoffset += shakeoffsetadd;
						} else {
							shakeoffset -= shakeoffsetadd;
						}

						float xoffset = 0.0f;
						float yoffset = 0.05f;
						yoffset += shakeoffset;
						yoffset += UnityEngine.Random.Range(0, shakeoffsetrandom);
						if ((shakecounter % 2) == 1) {
							yoffset = -yoffset;
							xoffset = -xoffset;
						}

						if (shakecounter == 0) {
							yoffset /= 2;
							xoffset /= 2;
						}

						Vector2 newpos = new Vector2(shakeposition.x + xoffset, shakeposition.y + yoffset);
						Vector2 actualpos = newpos;
						// The final move snaps back to the rest position, so the grid ends exactly
						// where it started.
						if (shakecounter == shakes - 1) {
							actualpos = shakeposition;
						}

						Ptr_GridObj.transform.position = actualpos;
						shakecounter++;
						if (shakecounter >= shakes) {
							shakethegrid = false;
						}
					}
				}
			}
		}
	}	

	/// <summary>
	/// Returns start, then one point every increment along the line, then end, which makes
	/// floor(distance / increment) + 2 points. For example, distance 1.0 with increment 0.3 gives
	/// start, three steps and end. The last step can land close to end.
	/// </summary>
	public List<Vector2> GetVectorLine(Vector2 start, Vector2 end, float increment) {
		List<Vector2> result = new List<Vector2>();
		result.Add(new Vector2(start.x, start.y));

		float TileDist = Vector2.Distance(start, end);
		float Angle = UsefulFunctions.GetAngleBetween2Points(end, start); // invert
		Vector2 Plot = new Vector2(start.x, start.y);

		int TileMaxDist = (int)(TileDist / increment);
		for (int x = 0; x < TileMaxDist; x++) {
			Plot = UsefulFunctions.PlotPointFromAngle(Plot, Angle, increment);
			result.Add(Plot);
		}
		result.Add(new Vector2(end.x, end.y));

		return result;
	}

	/// <summary>
	/// Steps from start toward end through neighbour slots, so consecutive entries are always
	/// adjacent. Returns an empty list if start is off-grid, and stops early if a step leaves the
	/// grid. The Width × Height + 1 cap bounds the loop, so the last entry is not guaranteed to be
	/// end.
	/// </summary>
	public List<Coords> GetHexLine(Coords start, Coords end) {
		List<Coords> result = new List<Coords>();
		Coords Plot = start;

		if (!IsValidHex(Plot.x, Plot.y)) {
			return result;
		}

		result.Add(new Coords(Plot.x, Plot.y));
		for (int i = 0; i < (Width * Height) + 1; i++) {
			float angle = GetAngleBetween2Hexes(end, Plot);
			int subscript = 0;

			// Each 60° sector selects the neighbour slot facing that way: 60 to 120 picks slot 1
			// (y+1), 0 to 60 picks slot 2, 0 to -60 picks slot 3, and so on around to slot 5 for
			// -120 and below.
			if (angle >= 0 && angle < 60) {
				subscript = 2;
			} else if (angle >= 60 && angle < 120) {
				subscript = 1;
			} else if (angle >= 120) {
				subscript = 0;
			} else if (angle < 0 && angle > -60) {
				subscript = 3;
			} else if (angle <= -60 && angle > -120) {
				subscript = 4;
			} else if (angle <= -120) {
				subscript = 5;
			}
			
			Plot = Hexes[Plot.y, Plot.x].AdjHexes[subscript];

			if (!IsValidHex(Plot.x, Plot.y)) { break; }

			result.Add(new Coords(Plot.x, Plot.y));
			if (Plot.x == end.x && Plot.y == end.y) { break; }
			
		}

		return result;
	}

	public int GetDrawOrderForHex(Coords hex) {
		return Hexes[hex.y, hex.x].draworder;
	}

	public Vector2 GetPosForHex(Coords hex) {
		return Hexes[hex.y, hex.x].GetPos();
	}

	public Vector2 GetHexLensePos() {
		return HexLense.transform.localPosition;
	}

	public void SetHexLenseVisibility(bool visibility) {
		HexLense.SetActive(visibility);
	}

	public int GetHexLenseOrder() {
		return lenseorder;
	}


	/// <summary>
	/// The top and bottom lens sprites sort at o + 10 and o + 45.
	/// </summary>
	public void SetHexLenseOrder(int o) {
		lenseorder = o;
		LenseTop.GetComponent<SpriteRenderer>().sortingOrder = o + 10;
		LenseBottom.GetComponent<SpriteRenderer>().sortingOrder = o + 45;
	}


	public void SetHexLensePos(Vector2 pos) {
		HexLense.transform.localPosition = pos;
	}

	public void ChangeHexLenseColor(Color32 color) {
		HexLense.GetComponent<SpriteRenderer>().color = color;
	}

	/// <summary>
	/// Each hex's previous flash and colour change are cleared before the new type is set.
	/// </summary>
	public void HighlightHexes(List<Coords> hxs, int flashtype) {
		foreach(Coords c in hxs) {
			SetHexToFlash(c.x, c.y, flashtype);
		}  
	}

	/// <summary>
	/// Gives hex (x,y) the movement left after one step from a hex holding m. The terrain term
	/// stays 0 whatever terraincost is, so every step costs 100. Hexes already expanded are
	/// skipped, and a hex keeps the largest value planted on it. Example: m = 300 leaves 200, and
	/// MOVE_success marks the hex as reachable.
	/// </summary>
	public void PlantMovement(int x, int y, int m, bool terraincost) {
		if (Hexes[y,x].MOVE_checked) { return; }

		int tile = 0;
		if (!terraincost) {
			tile = 0;
		} 
		
		m -= tile;

		m -= 100;
		// check	
		if (m >= 0) {
			if (Hexes[y,x].MOVE_movement < m) {
				Hexes[y,x].MOVE_movement = m;
				Hexes[y,x].MOVE_success = true;
			}
		} 	
	}

	public void ClearObjectsInArea(List<Coords> area) {
		foreach(Coords c in area) {
			if (IsValidHex(c.x, c.y)) {
				Hexes[c.y, c.x].RemoveObject();
			}
		}
	}

	/// <summary>
	/// Removes blocking objects from random hexes in area until at least unitnum hexes are open or
	/// no blocked ones remain. Example: 5 units and 3 open hexes clear 2 objects. The list is
	/// copied before shuffling, so the caller's order is untouched.
	/// </summary>
	public void ClearRoomForUnits(int unitnum, List<Coords> area) {
		int UnrestrictedTiles = CountUnobstructedTiles(area);
		int numtoclear = unitnum - UnrestrictedTiles;
		if (numtoclear < 1) {
			return;
		}

		List<Coords> AreaCoords = new List<Coords>();
		foreach(Coords c in area) {
			AreaCoords.Add(new Coords(c.x, c.y));
		}

		UsefulFunctions.ShuffleList(AreaCoords);

		foreach (Coords c in AreaCoords) {
			if (CheckForObjectBlock(c.x, c.y)) {
				if (numtoclear > 0) {
					Hexes[c.y, c.x].RemoveObject();
					numtoclear--;
				}
			}
		}
	}

	/// <summary>
	/// Filters ptr_area in place down to hexes not blocked by an object, so the caller's own list
	/// changes.
	/// </summary>
	public void LoadStartArea(List<Coords> ptr_area) {
		List<Coords> ClearedObstacles = new List<Coords>();
		foreach(Coords c in ptr_area) {
			if (!CheckForObjectBlock(c.x, c.y)) {
				ClearedObstacles.Add(new Coords(c.x, c.y));
			}
		}
		ptr_area.Clear();
		foreach(Coords c in ClearedObstacles) {
			ptr_area.Add(new Coords(c.x, c.y));
		}

	}	

	public int CountUnobstructedTiles(List<Coords> area) {
		int UnrestrictedTiles = 0;
		foreach(Coords c in area) {
			if (!CheckForObjectBlock(c.x, c.y)) {
				UnrestrictedTiles++;
			}
		}
		return UnrestrictedTiles;
	}

	/// <summary>
	/// Flood fill from the center that returns each reachable hex with its ring number in r. Range
	/// counts 100 per step, and a hex expands only while it holds at least 200, so range 300
	/// reaches two rings. Example for range 300: the center is stored as 400 and becomes ring 0,
	/// the first ring 300 becomes 1, and the second ring 200 becomes 2.
	/// </summary>
	public List<Coords> FindHexesForRange(int centerx, int centery, int range, bool terraincost, bool objectblock, int alignment, bool allyblock, bool enemyblock, bool ignorecenterhex) {
		ClearMovementCalcs();
		List<Coords> hexes = new List<Coords>();
		Hexes[centery,centerx].MOVE_success = true;
		Hexes[centery,centerx].MOVE_movement = range;
		Hexes[centery,centerx].MOVE_added = true;
		if (!ignorecenterhex) {
			hexes.Add(new Coords(centerx, centery, range + 100));
		}

		bool done = false;
		// Each SpreadMovement call expands every unexpanded hex holding at least 200 and reports
		// done once a pass expands nothing. allyblock is passed as false, so allies never stop
		// spreading.
		int count = 1;
  		do {
  			done = SpreadMovement(terraincost, objectblock, alignment, false, enemyblock, hexes, count++);
  		} while (!done);

  		List<Coords> FinalList = new List<Coords>();
		// check for ally blocking	
		foreach (Coords c in hexes) {
			CombatUnitClass unit = Ptr_CombatEngine.GetComponent<CombatEngine>().GetUnitPtrInHex(c.x, c.y);
			bool add = true;
			if (unit != null && allyblock && unit.alignment == alignment) {
				add = false;
			}
			if (add) {
				c.r = (range + 100) - c.r; // invert so that the first ring is the lowest value
				c.r /= 100;
				FinalList.Add(c);
			}
		}

  		return FinalList;
	}

	/// <summary>
	/// Scratch state lives on each HexClass, so ClearMovementCalcs must run before the first call
	/// of a search. A neighbour is skipped if objectblock is set and it cannot take a unit, or if
	/// its unit's alignment triggers enemyblock or allyblock. A hex planted during a pass is
	/// expanded in that same pass when it comes later in the array order.
	/// </summary>
	public bool SpreadMovement(bool terraincost, bool objectblock, int alignment, bool allyblock, bool enemyblock, List<Coords> hexes, int ring = 0) {
		bool done = true;
		foreach(HexClass h in Hexes) {
			if (h.MOVE_movement >= 200 && h.MOVE_checked == false) {
				foreach(Coords c in h.AdjHexes) {
					bool foundblock = false;

					if (objectblock && !CanPutUnitOnHex(c.x, c.y)) {
						foundblock = true;
					}

					CombatUnitClass unit = Ptr_CombatEngine.GetComponent<CombatEngine>().GetUnitPtrInHex(c.x, c.y);
					if (unit != null) {
						// ally or enemy
						if (unit.alignment != alignment && enemyblock) {
							foundblock = true;
						}

						if (unit.alignment == alignment && allyblock) {
							foundblock = true;
						}
					}

					if (!foundblock) {
						if (IsValidHex(c.x, c.y)) {
							PlantMovement(c.x, c.y, h.MOVE_movement, terraincost);
							// MOVE_added keeps each hex in the result only once, recorded with the
							// movement of the first hex that reached it.
							if (Hexes[c.y, c.x].MOVE_added == false) {
	 							Hexes[c.y, c.x].MOVE_added = true;
	 							hexes.Add(new Coords(c.x, c.y, h.MOVE_movement));
	 						}
						}
					}
				}
				h.MOVE_checked = true;
				done = false;
			}
		}
		return done;
	}

	public void ClearMovementCalcs() {
		for (int y = 0; y < Height; y++) {
			for (int x = 0; x < Width; x++) {
				Hexes[y,x].MOVE_movement = 0;
				Hexes[y,x].MOVE_checked = false;
				Hexes[y,x].MOVE_success = false;
				Hexes[y,x].MOVE_added = false;
			}
		}
	}

	public Vector2 GetPos() {
		return GridPosition;
	}

	public void MoveGridTo(Vector2 pos) {
		GridPosition = pos;
		Ptr_GridObj.transform.position = GridPosition;
	}

	/// <summary>
	/// Negates a position so that point would sit at the origin once the grid is moved there, then
	/// clips it. Returns the offset without moving the grid.
	/// </summary>
	public Vector2 TranslateHexToGridPos(Vector2 pos) {
		pos.x = -pos.x;
		pos.y = -pos.y;
		return ClipOutOfBounds(pos);
	}

	/// <summary>
	/// Same negation as TranslateHexToGridPos, but the result is applied to the grid.
	/// </summary>
	public void CenterPosOnLoc(Vector2 pos) {
		pos.x = -pos.x;
		pos.y = -pos.y;
		GridPosition = ClipOutOfBounds(pos);
		Ptr_GridObj.transform.position = GridPosition;
	}

	/// <summary>
	/// pos is in hex units: x steps a full hex width, y steps three quarters of a hex height, and
	/// odd rows shift half a width. Example: (2, 1) gives x = 2.5 widths and y = 0.75 heights
	/// before clipping.
	/// </summary>
	public void SetPos(Vector2 pos) {
		float newX = pos.x * hexsize.x;
		int row = (int)pos.y;
		if ((row % 2) > 0) {
			newX += (hexsize.x / 2);
		}

		float newY = pos.y * (hexsize.y * 0.75f);

		GridPosition = ClipOutOfBounds(new Vector2(newX, newY));
		Ptr_GridObj.transform.position = GridPosition;
	}

	/// <summary>
	/// Skips ClipOutOfBounds, so the grid can be placed outside the window.
	/// </summary>
	public void SetPosNoClip(Vector2 pos) {
		GridPosition = pos;	
		Ptr_GridObj.transform.position = GridPosition;	
	}

	/// <summary>
	/// Clamps a grid offset so the grid stays inside the 800 × 580 window centred in the 1136 × 640
	/// screen at 100 pixels per unit. The margins come to (1136 − 800) / 2 / 100 = 1.68 units
	/// across and 0.3 units vertically, and the far edges use the layout's 0.85 and 0.64 spacing.
	/// The left and top clamps run last, so they win when the grid is smaller than the window.
	/// </summary>
	Vector2 ClipOutOfBounds(Vector2 pos) {
		float diffWidth = ((ScreenWidth - WindowWidth) / 2) / PixelsPerUnit;
		float diffHeight = ((ScreenHeight - WindowHeight) / 2) / PixelsPerUnit;

		float left = -((ScreenWidth) / 2) / PixelsPerUnit;
		left += diffWidth + (hexsize.x * 0.75f);
		float top = -((ScreenHeight) / 2) / PixelsPerUnit;
		top += diffHeight + (hexsize.y / 2);
		
		float right = -((float)Width * hexsize.x * 0.85f);
		right += ((ScreenWidth * 0.5f) / PixelsPerUnit) + (hexsize.x * 0.15f);
		right -= diffWidth;
		float bottom = -((float)Height * hexsize.y * 0.64f);
		bottom += ((ScreenHeight * 0.5f) / PixelsPerUnit) - (hexsize.y * 0.15f);
		bottom -= diffHeight;

		if (pos.x < right) {
			pos.x = right;
		}		
		if (pos.y < bottom) {
			pos.y = bottom;
		}

		if (pos.x > left) {
			pos.x = left;
		}		
		if (pos.y > top) {
			pos.y = top;
		}
		return pos;
	}

	public bool IsValidHex(int x, int y) {
		if (x < 0 || y < 0 || x > (Width-1) || y > (Height-1)) {
			return false; 
		}
		return true;
	}

	/// <summary>
	/// True when the hex holds an object whose ObjectLUT entry has canmove false. Coordinates are
	/// not range-checked; CanPutUnitOnHex checks them before calling this.
	/// </summary>
	public bool CheckForObjectBlock(int x, int y) {
		int index = Hexes[y,x].hexobject;
		if (Hexes[y,x].hexobject != -1 && !CombatTerrain.ObjectLUT[index].canmove) {
			return true;
		}
		return false;
	}

	public bool CanPutUnitOnHex(int x, int y) {
		if (!IsValidHex(x,y)) {
			return false;
		}
		if (CheckForObjectBlock(x,y)) {
			return false;
		}
		return true;
	}

	/// <summary>
	/// Upward offset of 0.15 hex heights.
	/// </summary>
	public Vector2 GetUnitHexOffset() {
		return new Vector2(0, hexsize.y * 0.15f);
	}

	public void StopHexFlashingOfType(int flash) {
		for (int y = 0; y < Height; y++) {
			for (int x = 0; x < Width; x++) {
				if (Hexes[y,x].flash == flash) {
					StopHexFlashing(x,y);
				}
			}
		}
	}

	public void StopAllFlashingHexes() {
		for (int y = 0; y < Height; y++) {
			for (int x = 0; x < Width; x++) {
				StopHexFlashing(x,y);
			}
		}
	}

	public void StopHexFlashing(int x, int y) {
		Hexes[y,x].flash = 0;
		Hexes[y,x].StopFlash();
		Hexes[y,x].StopColorChange();
	}

	public void SetHexToFlash(int x, int y, int flash) {
	 	StopHexFlashing(x,y);
		Hexes[y,x].flash = flash;
	}

	/// <summary>
	/// Ten palettes are allocated, but only slots 1 to 7, the FLASH_ constants, get frames, and
	/// slot 0 stays empty as the not-flashing value. SETUP through INFO rise to a peak and fall
	/// back, ending on the same dim frame.
	/// </summary>
	void InitFlashColors() {
		HexFlashColors = new HexFlashClass[10];
		for (int i = 0; i < HexFlashColors.Length; i++) {
			HexFlashColors[i] = new	HexFlashClass();		
		}

		int f = FLASH_SETUP;
		HexFlashColors[f].frames.Add(new Color32(200, 160, 120, 75));
		HexFlashColors[f].frames.Add(new Color32(220, 200, 150, 100));
		HexFlashColors[f].frames.Add(new Color32(240, 255, 180, 125));
		HexFlashColors[f].frames.Add(new Color32(220, 200, 150, 100));
		HexFlashColors[f].frames.Add(new Color32(200, 160, 120, 75));
		HexFlashColors[f].frames.Add(new Color32(180, 145, 89, 50));

		f = FLASH_ENEMYTURN;
		HexFlashColors[f].frames.Add(new Color32(220, 145, 89, 75));
		HexFlashColors[f].frames.Add(new Color32(240, 175, 89, 100));
		HexFlashColors[f].frames.Add(new Color32(255, 190, 89, 125));
		HexFlashColors[f].frames.Add(new Color32(240, 175, 89, 100));
		HexFlashColors[f].frames.Add(new Color32(220, 145, 89, 75));
		HexFlashColors[f].frames.Add(new Color32(180, 145, 89, 50));

		f = FLASH_ALLYTURN;
		HexFlashColors[f].frames.Add(new Color32(180, 145, 140, 75));
		HexFlashColors[f].frames.Add(new Color32(180, 175, 195, 100));
		HexFlashColors[f].frames.Add(new Color32(180, 190, 255, 125));
		HexFlashColors[f].frames.Add(new Color32(180, 175, 195, 100));
		HexFlashColors[f].frames.Add(new Color32(180, 145, 140, 75));
		HexFlashColors[f].frames.Add(new Color32(180, 145, 89, 50));

		f = FLASH_TARGET;
		HexFlashColors[f].frames.Add(new Color32(200, 145, 105, 75));
		HexFlashColors[f].frames.Add(new Color32(220, 145, 125, 100));
		HexFlashColors[f].frames.Add(new Color32(240, 145, 145, 125));
		HexFlashColors[f].frames.Add(new Color32(220, 145, 125, 100));
		HexFlashColors[f].frames.Add(new Color32(200, 145, 105, 75));
		HexFlashColors[f].frames.Add(new Color32(180, 145, 89, 50));	

		f = FLASH_INFO;
		HexFlashColors[f].frames.Add(new Color32(50, 145, 120, 75));
		HexFlashColors[f].frames.Add(new Color32(60, 190, 180, 100));
		HexFlashColors[f].frames.Add(new Color32(60, 190, 180, 125));
		HexFlashColors[f].frames.Add(new Color32(50, 145, 120, 75));
		HexFlashColors[f].frames.Add(new Color32(180, 145, 89, 50));

		f = FLASH_RANGE;
		HexFlashColors[f].frames.Add(new Color32(106, 191, 255, 75));
		HexFlashColors[f].frames.Add(new Color32(97, 206, 155, 100));
		HexFlashColors[f].frames.Add(new Color32(82, 48, 218, 125));
		HexFlashColors[f].frames.Add(new Color32(40, 156, 100, 100));

		f = FLASH_AREA;
		HexFlashColors[f].frames.Add(new Color32(110, 160, 250, 75));
		HexFlashColors[f].frames.Add(new Color32(230, 220, 210, 100));
		HexFlashColors[f].frames.Add(new Color32(250, 160, 110, 125));	
		HexFlashColors[f].frames.Add(new Color32(210, 220, 230, 100));						
	}

	/// <summary>
	/// Frame cursor that wraps to 0 after the last frame. It is shared by every hex using this
	/// palette.
	/// </summary>
	public class HexFlashClass {
		public List<Color32> frames = new List<Color32>();
		int index;

		public void AdvanceIndex() {
			index++;
			if (index >= frames.Count) {
				Reset();
			}
		}

		public void Reset() {
			index = 0;
		}

		public int GetIndex() {
			return index;
		}
	}

	public void FlashPlayerArea(List<Coords> PlayerHexes) {

		foreach (Coords c in PlayerHexes) {
			SetHexToFlash(c.x, c.y, FLASH_SETUP);
		}
	}

	public void Debug_PrintArea(string name, List<Coords> area) {
		foreach (Coords h in area) {
			Debug.Log("Debug_PrintArea " + name + " x " + h.x + " y " + h.y);
		}
	}

	/// <summary>
	/// Returns the first hex, scanning from row 0 upward, whose IsInRadius accepts pos, or (-1,-1)
	/// when none does.
	/// </summary>
	public Coords GetHexForScreenPos(Vector2 pos, float radius) {
		for (int j = 0; j < Height; j++) {
			for (int i = 0; i < Width; i++) {
				if (Hexes[j,i].IsInRadius(pos, radius)) {
					return new Coords(i,j);
				}
			}
		}

		return new Coords(-1,-1);
	}

	/// <summary>
	/// coords is a pixel delta, converted at 100 pixels per unit, subtracted from the offset and
	/// then clipped.
	/// </summary>
	public void DragGrid(Vector2 coords) {
		coords.x = coords.x / PixelsPerUnit;
		coords.y = coords.y / PixelsPerUnit;
		GridPosition.x -= coords.x;
		GridPosition.y -= coords.y;
		GridPosition = ClipOutOfBounds(GridPosition);
 
		Ptr_GridObj.transform.position = GridPosition;
	}

	/// <summary>
	/// Converts a screen position to world space through the camera, then subtracts the logical
	/// grid offset to get a position relative to the grid; shake displacement is not included.
	/// </summary>
	public Vector2 ConvertToGridPos(Vector2 pos) {
		pos = Ptr_CamFunct.mycam.ScreenToWorldPoint(pos);
		pos.x -= GetPos().x;
		pos.y -= GetPos().y;
		return pos;
	}
}
