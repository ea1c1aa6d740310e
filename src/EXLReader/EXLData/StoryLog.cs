/*
 * Holds one story table as a ScriptableObject whose serialized fields are parallel column arrays
 * read by row id; no code here writes them. GetData loads a table from Resources/EXLData by name
 * and caches it in a static dictionary. The four static properties are shortcuts that call GetData
 * with their own property name. Each accessor method returns one cell as stored, with no
 * conversion. Count and SavedDate come from EXLDataBase and are stored apart from the array
 * lengths.
 */
using System.Collections.Generic;
using NullableValueType;
using UnityEngine;

namespace EXLReader.EXLData
{
    public class StoryLog : EXLDataBase
    {
        //It must be same with the property name below
        [SerializeField] private NullableInt[] _Liking;

        [SerializeField] private NullableInt[] _Aggressivity;

        [SerializeField] private string[] _Flag;

        [SerializeField] private string[] _Speaker;

        [SerializeField] private string[] _DialogContent;

        [SerializeField] private string[] _Player_Body;

        [SerializeField] private string[] _Player_Headwear;

        [SerializeField] private string[] _Player_Ani_Body;

        [SerializeField] private string[] _Player_Ani_Face;

        [SerializeField] private string[] _Chr1;

        [SerializeField] private string[] _Chr1_Body;

        [SerializeField] private string[] _Chr1_Headwear;

        [SerializeField] private string[] _Chr1_Ani_Body;

        [SerializeField] private string[] _Chr1_Ani_Face;

        /// <summary>
        /// bool columns hold only true or false and have no empty state, unlike the NullableInt
        /// columns.
        /// </summary>
        [SerializeField] private bool[] _Chr1_LookFlank;

        [SerializeField] private string[] _Chr2;

        [SerializeField] private string[] _Chr2_Body;

        [SerializeField] private string[] _Chr2_Headwear;

        [SerializeField] private string[] _Chr2_Ani_Body;

        [SerializeField] private string[] _Chr2_Ani_Face;

        [SerializeField] private bool[] _Chr2_LookFlank;

        /// <summary>
        /// The off-screen set has the same columns as the Chr1 and Chr2 sets except the LookFlank
        /// flag.
        /// </summary>
        [SerializeField] private string[] _ChrOffScreen;

        [SerializeField] private string[] _ChrOffScreen_Body;

        [SerializeField] private string[] _ChrOffScreen_Headwear;

        [SerializeField] private string[] _ChrOffScreen_Ani_Body;

        [SerializeField] private string[] _ChrOffScreen_Ani_Face;

        /// <summary>
        /// Each of the four choice text columns is declared next to a Jump_ column of NullableInt
        /// with the same number.
        /// </summary>
        [SerializeField] private string[] _Choice1;

        [SerializeField] private NullableInt[] _Jump_Choice1;

        [SerializeField] private string[] _Choice2;

        [SerializeField] private NullableInt[] _Jump_Choice2;

        [SerializeField] private string[] _Choice3;

        [SerializeField] private NullableInt[] _Jump_Choice3;

        [SerializeField] private string[] _Choice4;

        [SerializeField] private NullableInt[] _Jump_Choice4;

        [SerializeField] private string[] _Condition;

        [SerializeField] private NullableInt[] _Jump_Success;

        [SerializeField] private NullableInt[] _Jump_Failure;

        [SerializeField] private bool[] _FadeIn;

        [SerializeField] private bool[] _FadeOut;

        [SerializeField] private NullableInt[] _Delay;

        [SerializeField] private string[] _BGSprite;

        [SerializeField] private string[] _Ambient;

        [SerializeField] private string[] _Light;

        [SerializeField] private string[] _FGSprite;

        [SerializeField] private string[] _BGM;

        [SerializeField] private string[] _SFX;

        [SerializeField] private string[] _Particle;

        [SerializeField] private bool[] _Shake;

        [SerializeField] private string[] _CG;

        [SerializeField] private string[] _Chapter;

        [SerializeField] private string[] _Function;

        /// <summary>
        /// Shared by all lookups and never emptied, so every table loaded once stays referenced for
        /// the rest of the run.
        /// </summary>
        private static Dictionary<string, StoryLog> dicLoaded = new Dictionary<string, StoryLog>();

        public static StoryLog GetData(string dataName)
        {
            StoryLog data;
            // Only successful loads are cached, so a missing asset makes every call repeat
            // Resources.Load and return null.
            if (!dicLoaded.TryGetValue(dataName, out data))
            {
                // GetData("X") loads the asset X from a Resources/EXLData folder; the cache key is
                // the name as passed.
                data = Resources.Load<StoryLog>("EXLData/" + dataName);
                if (data != null)
                {
                    dicLoaded.Add(dataName, data);
                }
            }

            return data;
        }

        /*
         * Active begin
         */

        public static StoryLog Jack_MainStory_ChineseTraditional
        {
            // The first read loads the table; later reads return the cached instance.
            get { return GetData("Jack_MainStory_ChineseTraditional"); }
        }

        public static StoryLog Matt_MainStory_ChineseTraditional
        {
            get { return GetData("Matt_MainStory_ChineseTraditional"); }
        }

        public static StoryLog Roy_MainStory_ChineseTraditional
        {
            get { return GetData("Roy_MainStory_ChineseTraditional"); }
        }

        public static StoryLog Sam_MainStory_ChineseTraditional
        {
            get { return GetData("Sam_MainStory_ChineseTraditional"); }
        }

        /*
         * Active end
         */

        public NullableInt Liking(int id)
        {
            // Returned as the stored NullableInt; what an empty cell means is left to the caller.
            return _Liking[id];
        }

        public NullableInt Aggressivity(int id)
        {
            return _Aggressivity[id];
        }

        public string Flag(int id)
        {
            return _Flag[id];
        }

        public string Speaker(int id)
        {
            return _Speaker[id];
        }

        public string DialogContent(int id)
        {
            return _DialogContent[id];
        }

        public string Player_Body(int id)
        {
            return _Player_Body[id];
        }

        public string Player_Headwear(int id)
        {
            return _Player_Headwear[id];
        }

        public string Player_Ani_Body(int id)
        {
            return _Player_Ani_Body[id];
        }

        public string Player_Ani_Face(int id)
        {
            return _Player_Ani_Face[id];
        }

        public string Chr1(int id)
        {
            return _Chr1[id];
        }

        public string Chr1_Body(int id)
        {
            return _Chr1_Body[id];
        }

        public string Chr1_Headwear(int id)
        {
            return _Chr1_Headwear[id];
        }

        public string Chr1_Ani_Body(int id)
        {
            return _Chr1_Ani_Body[id];
        }

        public string Chr1_Ani_Face(int id)
        {
            return _Chr1_Ani_Face[id];
        }

        public bool Chr1_LookFlank(int id)
        {
            // Read for the row given by id, like every other column here.
            return _Chr1_LookFlank[id];
        }

        public string Chr2(int id)
        {
            return _Chr2[id];
        }

        public string Chr2_Body(int id)
        {
            return _Chr2_Body[id];
        }

        public string Chr2_Headwear(int id)
        {
            return _Chr2_Headwear[id];
        }

        public string Chr2_Ani_Body(int id)
        {
            return _Chr2_Ani_Body[id];
        }

        public string Chr2_Ani_Face(int id)
        {
            return _Chr2_Ani_Face[id];
        }

        public bool Chr2_LookFlank(int id)
        {
            return _Chr2_LookFlank[id];
        }

        public string ChrOffScreen(int id)
        {
            return _ChrOffScreen[id];
        }

        public string ChrOffScreen_Body(int id)
        {
            return _ChrOffScreen_Body[id];
        }

        public string ChrOffScreen_Headwear(int id)
        {
            return _ChrOffScreen_Headwear[id];
        }

        public string ChrOffScreen_Ani_Body(int id)
        {
            return _ChrOffScreen_Ani_Body[id];
        }

        public string ChrOffScreen_Ani_Face(int id)
        {
            return _ChrOffScreen_Ani_Face[id];
        }

        public string Choice1(int id)
        {
            return _Choice1[id];
        }

        public NullableInt Jump_Choice1(int id)
        {
            // Returned unchanged; nothing in this class follows or checks the value.
            return _Jump_Choice1[id];
        }

        public string Choice2(int id)
        {
            return _Choice2[id];
        }

        public NullableInt Jump_Choice2(int id)
        {
            return _Jump_Choice2[id];
        }

        public string Choice3(int id)
        {
            return _Choice3[id];
        }

        public NullableInt Jump_Choice3(int id)
        {
            return _Jump_Choice3[id];
        }

        public string Choice4(int id)
        {
            return _Choice4[id];
        }

        public NullableInt Jump_Choice4(int id)
        {
            return _Jump_Choice4[id];
        }

        public string Condition(int id)
        {
            // The condition is returned as raw text; nothing here evaluates it.
            return _Condition[id];
        }

        public NullableInt Jump_Success(int id)
        {
            return _Jump_Success[id];
        }

        public NullableInt Jump_Failure(int id)
        {
            return _Jump_Failure[id];
        }

        public bool FadeIn(int id)
        {
            return _FadeIn[id];
        }

        public bool FadeOut(int id)
        {
            return _FadeOut[id];
        }

        public NullableInt Delay(int id)
        {
            // Returned as the stored NullableInt; no unit or default is applied here.
            return _Delay[id];
        }

        public string BGSprite(int id)
        {
            return _BGSprite[id];
        }

        public string Ambient(int id)
        {
            return _Ambient[id];
        }

        public string Light(int id)
        {
            return _Light[id];
        }

        public string FGSprite(int id)
        {
            return _FGSprite[id];
        }

        public string BGM(int id)
        {
            return _BGM[id];
        }

        public string SFX(int id)
        {
            return _SFX[id];
        }

        public string Particle(int id)
        {
            return _Particle[id];
        }

        public bool Shake(int id)
        {
            // An unset cell in a bool column reads as false.
            return _Shake[id];
        }

        public string CG(int id)
        {
            return _CG[id];
        }

        public string Chapter(int id)
        {
            return _Chapter[id];
        }

        public string Function(int id)
        {
            // The value is only returned as text; this class neither looks it up nor runs it.
            return _Function[id];
        }
    }
}
