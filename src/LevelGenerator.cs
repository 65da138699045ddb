/*
 * Builds each level's obstacle field from a semicolon-separated grid of cell codes and colours it
 * from a remotely configured theme. Start resolves the level order from remote config or the saved
 * default, then CreateLevel picks the entry for the saved level, loads the grid into data, parses
 * the theme colours, sets the player's shape and colour from cell [0,0] and instantiates obstacles
 * row by row. Obstacles sit on a 13-column lattice whose pitch depends on the screen width, with
 * row 1 placed highest. The static gameOverLine is shared with PlayerController, which sets it on
 * a fatal collision so that a continued run rebuilds only the rows above that point.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using Firebase.RemoteConfig;

		public class LevelGenerator : MonoBehaviour {

			/// <summary>
			/// Prefabs indexed by getShapeIndex; the same index also selects from colliders, shapes
			/// and innerFills, so these arrays must keep the same order.
			/// </summary>
			public Obstacle[] obstacles;
			public Collider2D[] colliders;
			public Obstacle triggerPref;

			private int currentLevel;

			public Sprite[] shapes;
			public Sprite[] innerFills;

			public string levelNumber;

			/// <summary>
			/// Counts every grid row, including row 0, which is read only for the player cell at
			/// [0,0].
			/// </summary>
			public int data_column_length; // length of data (height)
			private int data_line_length; // width of data

			private List<Color> themeColors;

			/// <summary>
			/// Measured in rows from the bottom: PlayerController raises it to data_column_length -
			/// gameOverLine after a hit, and CreateLevel passes it to setBestPercentageLineHeight.
			/// </summary>
			public float bestHeight; // best height from data for people to reach
			
			// tile sizes and scales
			private float startPos_x;
			/// <summary>
			/// Distance between neighbouring cell centres (one obstacle width plus one gap), used
			/// both horizontally and vertically.
			/// </summary>
			private float step;
			
			private float total_width;

			public PlayerController playerController;

			private Color playerColor = Color.white;

			private float screen_width; // screen width in units
			private float startPos_y;

			/// <summary>
			/// Extra data columns beyond the 13 regular ones, halved, so that the regular columns
			/// are centred.
			/// </summary>
			private int offset;
			/// <summary>
			/// Public because Obstacle.setType reads it to widen multi-cell obstacles across the
			/// gaps between cells.
			/// </summary>
			public float gap_width;

			private int playerColorIndex;

			private List<Obstacle> allObstacles;

			public GameObject finishLine;

			/// <summary>
			/// Set to the grid height on a fresh run; after an enemy hit PlayerController sets it
			/// to the hit row plus one, and a continue rebuilds only rows with a smaller index.
			/// </summary>
			public static int gameOverLine; // line algorithm stops creating obstacles

			private string[] levelOrder;

			public SpriteRenderer gradientBG;

			public string[,] data;

			private string currentTheme;

			private bool _isBicolorModeOn;

			/// <summary>
			/// World width of one cell; thirteen cells plus thirteen gaps span the screen width.
			/// </summary>
			private const float obs_width = 0.52500004f;
			private const int regularCount = 13;

			/// <summary>
			/// SortLevels must run first because CreateLevel indexes levelOrder.
			/// </summary>
			public void Start()
			{
					SortLevels();
					CreateLevel();
			}

			public void OnLevelButtonClick() {
					SaveLoadManager.increaseLevel();
			}

			/// <summary>
			/// Each version string loses its dots and only the first three digits are weighted 100,
			/// 10 and 1, so "1.2.3" gives 123; further digits are ignored.
			/// </summary>
			private void SortLevels() {
					string active_version = FirebaseRemoteConfig.GetValue("app_version").StringValue.Replace(".", string.Empty);
					string modify_version = FirebaseRemoteConfig.GetValue("modify_version").StringValue.Replace(".", string.Empty);
					string client_version = Application.version.Replace(".", string.Empty);
					int[] server = new int[3];
					int[] modify = new int[3];
					int[] client = new int[3];
					int serverVersion = 0;
					int modifyVersion = 0;
					int clientVersion = 0;
					for (int i = 0; i < active_version.Length && i < 3; i++)
					{
							int.TryParse(active_version.Substring(i, 1), out server[i]);
							switch (i)
							{
									case 0:
											serverVersion += server[i] * 100;
											break;
									case 1:
											serverVersion += server[i] * 10;
											break;
									default:
											serverVersion += server[i];
											break;
							}
					}
					for (int i = 0; i < modify_version.Length && i < 3; i++)
					{
							int.TryParse(modify_version.Substring(i, 1), out modify[i]);
							switch (i)
							{
									case 0:
											modifyVersion += modify[i] * 100;
											break;
									case 1:
											modifyVersion += modify[i] * 10;
											break;
									default:
											modifyVersion += modify[i];
											break;
							}
					}
					for (int i = 0; i < client_version.Length && i < 3; i++)
					{
							int.TryParse(client_version.Substring(i, 1), out client[i]);
							switch (i)
							{
									case 0:
											clientVersion += client[i] * 100;
											break;
									case 1:
											clientVersion += client[i] * 10;
											break;
									default:
											clientVersion += client[i];
											break;
							}
					}
			
					// The remote order is adopted when the client matches the server version or is
					// at least modify_version; e.g. server 130, modify 120 and client 123 adopt
					// it, while client 110 keeps the saved order.
					if (serverVersion == clientVersion || modifyVersion <= clientVersion)
					{
							try // remote config can throw exception in case of corrupted connectivity
							{
									SaveLoadManager.setLevelOrder(FirebaseRemoteConfig.GetValue("active_lvls_with_theme").StringValue);
							}
							catch
							{
							}
					}

					// Entries look like "NNN-TT": the first three characters name the level file
					// and characters 4–5 the theme.
					levelOrder = SaveLoadManager.getLevelOrder().Split(',');
			}

			/// <summary>
			/// When remote config names a theme set other than "0", a random theme from that set
			/// replaces no; it is drawn once per level number and reused via currentTheme when the
			/// same level is rebuilt.
			/// </summary>
			private void ParseColors(string no) {
					try // remote config can throw exception in case of corrupted connectivity
					{
							string themeSet = FirebaseRemoteConfig.GetValue("chosen_theme_set").StringValue;
							if (themeSet != "0")
							{
									string[] themes = FirebaseRemoteConfig.GetValue("theme_set_" + themeSet).StringValue.Trim().Split(',');
									if (currentLevel != SaveLoadManager.getLevel())
									{
											currentLevel = SaveLoadManager.getLevel();
											no = themes[UnityEngine.Random.Range(0, themes.Length)];
											currentTheme = no;
									}
									else
									{
											no = currentTheme;
									}
							}
					}
					catch
					{
					}

					themeColors = new List<Color>();
					string remote_color;
					try // remote config can throw exception in case of corrupted connectivity
					{
							remote_color = FirebaseRemoteConfig.GetValue("theme_" + no).StringValue;
					}
					catch
					{
							// Fallback palette when remote config throws; it has six entries, so
							// it selects the full-colour mode.
							remote_color = "#ED5152,#FFEC54,#42A4F2,#66BA69,#141414,#141414";
					}
					if (BuildManager.isBuildModeActive)
					{
							remote_color = FirebaseRemoteConfig.GetValue("theme_00").StringValue;
					}
					string[] splittedColors = remote_color.Split(',');
					foreach (string s in splittedColors)
					{
							// An entry that fails to parse is still added, so later entries keep
							// their indices.
							ColorUtility.TryParseHtmlString(s.Trim(), out Color tempColor);
							themeColors.Add(tempColor);
					}
					// Fewer than five colours switches to two-colour mode, where obstacles and the
					// player use only indices 0 and 1 and the background uses index 2.
					_isBicolorModeOn = themeColors.Count < 5;
			}
			
			public void CreateLevel()
			{
					int _level = SaveLoadManager.getLevel();

					// Wraps around the order list; with 70 entries, level 71 maps back to index 0.
					int lvlOrderNo = (_level - 1) % levelOrder.Length;
			
					allObstacles = new List<Obstacle>();
			
					// For an entry such as "005-03" this gives file "005"; the theme parsed below
					// is "03", and an unparsable theme falls back to "01".
					levelNumber = levelOrder[lvlOrderNo].Trim().Substring(0, 3);
					GameManager.instance.uiManager.setLevelTexts(_level);
			
					data = getTextData(levelNumber);
					ParseColors(int.TryParse(levelOrder[lvlOrderNo].Trim().Substring(4, 2), out int result) ? result.ToString("00") : "01");
					// A palette of fewer than three colours cannot supply the background index
					// used in two-colour mode, so theme 01 is forced.
					if (themeColors.Count < 3)
					{
							currentTheme = "01";
							ParseColors("01");
					}
					// Must follow ParseColors, since the colour comes from themeColors, and
					// precede createObstacles, which compares each obstacle's colour index with
					// the player's.
					setPlayerColor(data[0, 0]);
			
					createObstacles(data);
			
					GameManager.instance.uiManager.setPercentageLinesHeight(data_column_length - gameOverLine, data_column_length);
					GameManager.instance.uiManager.setBestPercentageLineHeight(data_column_length - gameOverLine, data_column_length, playerColor, bestHeight);
			
					// Full palettes use the fifth colour as background and two-colour palettes the
					// third; the last colour always feeds the gradient's second colour.
					if (!_isBicolorModeOn)
					{
							gradientBG.material.SetColor("_Color1", themeColors[4]);
							Camera.main.backgroundColor = themeColors[4];
					}
					else
					{
							gradientBG.material.SetColor("_Color1", themeColors[2]);
							Camera.main.backgroundColor = themeColors[2];
					}
					gradientBG.material.SetColor("_Color2", themeColors[themeColors.Count - 1]);
					// Integer division: a 30-row grid gives 20.
					gradientBG.material.SetInt("_Height", (2 * data_column_length / 3));
			}

			/// <summary>
			/// Resources.Load yields null for a missing asset, so the text access throws and a
			/// random level from "011" to "060" is loaded instead.
			/// </summary>
			private string GetLevelFromResources(string levelNo)
			{
					string _resPath = "Levels/" + levelNo;
					TextAsset _levelText = Resources.Load(_resPath, typeof(TextAsset)) as TextAsset;
					try
					{
							return _levelText.text;
					}
					catch (NullReferenceException e)
					{
							Debug.Log("Caught:   " + e);
							return GetLevelFromResources(UnityEngine.Random.Range(11, 61).ToString("000")); // Play a demo level instead
					}
			}

			/// <summary>
			/// Rows split on newlines and cells on semicolons; the column count comes from the
			/// first row, so every later row needs at least that many cells, and empty cells become
			/// string.Empty.
			/// </summary>
			private string[,] getTextData(string level)
			{
					string _txt = BuildManager.isBuildModeActive ? BuildManager.csvText : GetLevelFromResources(level);
					// Parse the raw csv text into the grid data
					string[] _lines = _txt.Trim().Split('\n');
					int _rowCount = _lines.Length;
					int _columnCount = _lines[0].Trim().Split(';').Length;
					string[,] _data = new string[_rowCount, _columnCount];
					for (int y = 0; y < _rowCount; ++y)
					{
							string[] _contents = _lines[y].Trim().Split(';'); // E;O;O;O;O;O;O;O;O;O
							for (int x = 0; x < _columnCount; ++x)
							{
									if (!string.IsNullOrEmpty(_contents[x])) 
									{
											_data[y, x] = _contents[x];
									}
									else
									{
											_data[y, x] = string.Empty;
									}
							}
					}
					return _data;
			}
	
			private void createObstacles(string[,] data)
			{
					// Visible width in world units; e.g. orthographic size 5 at aspect 1 gives 10.
					screen_width = Camera.main.orthographicSize * 2f * Camera.main.aspect;
			
					data_line_length = data.GetLength(1) - 1;
					data_column_length = data.GetLength(0);
			
					total_width = regularCount * obs_width;
					// With a screen width of 10, the 13 cells take 6.825, leaving a gap of about
					// 0.244 and a step of about 0.769.
					gap_width = (screen_width - total_width) / regularCount;
					offset = (data_line_length - regularCount) / 2;
					step = (gap_width + obs_width);

					startPos_x = step / 2;
					// Centre of the leftmost regular column: step/2 - 6·step = -5.5·step, about
					// -4.23 with the step above.
					startPos_x -= step * 6f;
			
					startPos_y = Camera.main.orthographicSize;
					// A fresh run puts row 1 a full grid height above the top of the view; a
					// continue lowers the grid so the row just above the hit row lands four steps
					// above the top of the view.
					startPos_y += GameManager.isContinueUsed ? ((gameOverLine + 2) * step) : (data_column_length * step);
					placeFinishLine(startPos_y); // Finish Line y pos is assigned here
			
					// Restores the full column count, so CreateObstaclesOnALine scans columns 1 to
					// count-1 and the parity test uses the column count.
					data_line_length++;
			
					Debug.Log(gameOverLine + "     " + data_column_length + "     best " + bestHeight);
					
					if(!GameManager.isContinueUsed) {
							// A continue keeps the row set by PlayerController, so only rows above
							// the hit are rebuilt.
							gameOverLine = data_column_length;
					}
			
					// Fraction already cleared: 40 rows with gameOverLine 30 gives 0.25; a fresh
					// run gives 0.
					UIManager.alreadyFilled = (float)(data_column_length - gameOverLine) / data_column_length;
			
					// Row 0 is skipped because it holds only the player cell.
					for (int j = 1; j < gameOverLine; j++)
					{
							if (GameManager.isContinueUsed && j >= data_column_length)
									continue;
							CreateObstaclesOnALine(j);
							GameManager.isAnimatingNextLevel = false;
					}
			
					if (!GameManager.isContinueUsed) return;
			
					Debug.Log("CREATING FOR CONTINUE");
			
					// middle
					int startOffsetAfterFail = gameOverLine + 2;
					int initialColumnPos = 7;
					int shapeInd = 0;
					int colorInd = playerController.colorType;
					// Adds three obstacles of shape 0 in the player's colour, tagged Friend, at
					// columns 8, 7 and 6, one step above the top of the view.
					for(int i = -1; i < 2; i++) {
							Vector3 _pos = new Vector3((startPos_x + (data_line_length % 2 == 1 ? (initialColumnPos - i) : (initialColumnPos - i - 1.5f)) * step), startPos_y - (startOffsetAfterFail - 1) * step);
							Obstacle _obs = Instantiate(obstacles[shapeInd], _pos, transform.rotation, transform);
							allObstacles.Add(_obs);
							_obs.name = "CONTINUE_" + (i + 2);
							_obs.i = initialColumnPos - i;
							_obs.j = startOffsetAfterFail;
							_obs.setType(themeColors[colorInd], 1, true);
					}
			}
	
			/// <summary>
			/// Cells are a shape letter, a colour digit and an optional size digit, then up to six
			/// '@'-separated motion values; e.g. "C21@5@90@3@0@0@2" is shape 1, colour 2, size 1,
			/// entry 5, direction 90, speed 3, friction 0, no boomerang, rotation 2. Each non-empty
			/// cell needs at least two characters.
			/// </summary>
			public void CreateObstaclesOnALine(int j) // j represents the line index on data array
			{
					for (int i = 1; i < data_line_length; i++)
					{
							if (!string.IsNullOrEmpty(data[j, i].Trim()))
							{
									string[] bundle = data[j, i].Split('@');
							
									char shapeChar = bundle[0][0];
									char colorChar = bundle[0][1];
																		
									int shapeInd = getShapeIndex(shapeChar);
									int colorInd = int.TryParse(colorChar.ToString(), out int result) ? result : 0;
									if (_isBicolorModeOn)
									{
											// Two-colour mode: index 0 when the colour code equals
											// the player's, 1 otherwise.
											colorInd = (colorChar == data[0, 0][1]) ? 0 : 1;
									}
									int size = 1;
									if (bundle[0].Length > 2)
									{
											int.TryParse(bundle[0].Substring(2, 1), out size);
									}
									// Odd column counts put column i at i-1-offset steps right of
									// startPos_x, even counts half a step further left; with 15
									// columns, offset is 0 and column 1 lands on startPos_x.
									Vector3 _pos = new Vector3((startPos_x + (data_line_length % 2 == 1 ? (i - 1 - offset) : (i - offset - 1.5f)) * step), startPos_y - (j - 1) * step);
									Obstacle _obs = Instantiate(obstacles[shapeInd], _pos, transform.rotation, transform);
									allObstacles.Add(_obs);
									_obs.i = i;
									_obs.j = j;
									_obs.setType(themeColors[colorInd], size, colorInd == playerController.colorType);

									// Colliders are switched on only for the 13 regular columns (i
									// - offset from 1 to 13); margin cells are left as the prefab
									// has them.
									if (i - offset > 0 && i - offset < regularCount + 1)
									{
											_obs.GetComponent<Collider2D>().enabled = true;
									}

									// Missing or unparsable motion values stay 0.
									if (data[j, i].Contains("@"))
									{
											int[] motionArray = new int[6];
											for (int ind = 1; ind < bundle.Length && ind <= motionArray.Length; ind++)
											{
													int.TryParse(bundle[ind], out motionArray[ind - 1]);
											}
							
											// SetMotionElements disables the collider enabled
											// above until the motion starts.
											_obs.SetMotionElements(motionArray[0], motionArray[1], motionArray[2], motionArray[3], motionArray[4], motionArray[5]);
									}
							}
					}
			}
			
			/// <summary>
			/// Puts the finish line four units above the top row and hands that row's height to
			/// UIManager.max_Y.
			/// </summary>
			private void placeFinishLine(float f) {
					finishLine.transform.position = Vector2.up * f + Vector2.up * 4f;
					UIManager.max_Y = f;
			}
			
			/// <summary>
			/// In two-colour mode the player always takes colour index 0.
			/// </summary>
			private void setPlayerColor(string s) {
					playerColorIndex = 0;
					int shapeInd = getShapeIndex(s[0]);
					if (!_isBicolorModeOn)
					{
							int.TryParse(s.Substring(1, 1), out playerColorIndex);
					}
					playerColor = themeColors[playerColorIndex];
		
					// The player's last child is taken as the shape collider from the previous
					// call; setActive toggles the same child.
					Destroy(playerController.gameObject.transform.GetChild(playerController.gameObject.transform.childCount - 1).gameObject);
					Instantiate(colliders[shapeInd], playerController.gameObject.transform);
					playerController.setColorAndShape(shapes[shapeInd], innerFills[shapeInd], playerColor, playerColorIndex, shapeInd);
			}
			
			/// <summary>
			/// Obstacles already destroyed by ObstacleDestroyer compare equal to null under Unity's
			/// object rules and are skipped; the level is then rebuilt from the saved level number.
			/// </summary>
			public void destroyLevel() {
					foreach (var _obj in allObstacles)
					{
							if (_obj != null && _obj.gameObject != null)
							{
									Destroy(_obj.gameObject);
							}
					}
					CreateLevel();
			}
			
			/// <summary>
			/// Case-insensitive letter to prefab index; any other character gives 0.
			/// </summary>
			private int getShapeIndex(char s) {
					switch (s) {
							case 'K':
							case 'k':
									return 0;
							case 'C':
							case 'c':
									return 1;
							case 'D':
							case 'd':
									return 2;
							case 'U':
							case 'u':
									return 3;
							case 'S':
							case 's':
									return 4;
							case 'H':
							case 'h':
									return 5;
							case 'X':
							case 'x':
									return 6;
							case 'A':
							case 'a':
									return 7;
							case 'W':
							case 'w':
									return 8;
							case 'Z':
							case 'z':
									return 9;
							case 'Q':
							case 'q':
									return 10;
					}
					
					return 0;
			}
	}
