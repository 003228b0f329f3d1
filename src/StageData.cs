/*
 * Defines the integer cell codes for stage backgrounds and declares the grids that hold stage
 * layouts: one rectangular int array for each stage numbered 1 to 232, a _data grid, and a static
 * StageData reference. The fields have no initializers, so each starts as null until something
 * assigns it, and indexing a grid that is still null throws NullReferenceException. The class is
 * partial, so its members can be spread across several declarations that compile into one type.
 */
using UnityEngine;

public partial class StageData
{
    /// <summary>
    /// These are the cell codes that a background grid can hold. Together they use every integer
    /// from 0 to 12 exactly once, but they are not declared in numeric order, so a new code should
    /// take 13 rather than one more than the last line. Being const, their values are compiled into
    /// the code that reads them, so changing a value means rebuilding that code as well.
    /// </summary>
    public const int BACKGROUND_BLANK = 0;
    public const int BACKGROUND_WALL = 1;
    public const int BACKGROUND_GOLD = 2;
    public const int BACKGROUND_CHAIN = 3;
    public const int BACKGROUND_DCHAIN = 4;
    public const int BACKGROUND_TCHAIN = 5;
    public const int BACKGROUND_W_BLANK = 6;
    /// <summary>
    /// Switches or tables keyed by these codes must go by value, not by declaration order. This
    /// entry is 10 even though it follows 6, and 7, 8 and 9 are declared after it.
    /// </summary>
    public const int BACKGROUND_GOLD_H = 10;
    public const int BACKGROUND_MUSHROOM = 8;
    public const int BACKGROUND_WALL_TYPE2 = 11;
    /// <summary>
    /// MUD takes 7, which is the value right after BACKGROUND_W_BLANK (6) that the declaration
    /// order skipped.
    /// </summary>
    public const int BACKGROUND_MUD = 7;
    public const int BACKGROUND_BLANK_NO_FRUIT = 9;
    /// <summary>
    /// At 12, this is the highest code in use, so a grid cell holding a number outside 0 to 12
    /// matches none of these constants.
    /// </summary>
    public const int BACKGROUND_BLANK_TRAPPED_FRUIT = 12;

	/// <summary>
	/// Because the field is static, one reference is shared by every StageData object. It has no
	/// initializer, so it is null until it is assigned.
	/// </summary>
	private static StageData _instance;
	
	/// <summary>
	/// This grid has no stage number in its name. Because it is rectangular (int[,]), every row has
	/// the same length, and its sides are read with GetLength(0) and GetLength(1). Length gives the
	/// total cell count instead: a grid of 10 by 8 has Length 80.
	/// </summary>
	private int[,] _data;
	
	/// <summary>
	/// There is one grid per stage, declared from 232 down to 1 with no number skipped, which makes
	/// 232 fields in all. They are separate fields, not an array, so code cannot pick one by stage
	/// number without a switch, a lookup built from them, or reflection. Adding a stage means
	/// adding a field here.
	/// </summary>
	private int[,] stage232Data;
	
	private int[,] stage231Data;
	
	private int[,] stage230Data;
	
	private int[,] stage229Data;
	
	private int[,] stage228Data;
	
	private int[,] stage227Data;
	
	private int[,] stage226Data;
	
	private int[,] stage225Data;
	
	private int[,] stage224Data;
	
	private int[,] stage223Data;
	
	private int[,] stage222Data;
	
	private int[,] stage221Data;
	
	private int[,] stage220Data;
	
	private int[,] stage219Data;
	
	private int[,] stage218Data;
	
	private int[,] stage217Data;
	
	private int[,] stage216Data;
	
	private int[,] stage215Data;
	
	private int[,] stage214Data;
	
	private int[,] stage213Data;
	
	private int[,] stage212Data;
	
	private int[,] stage211Data;
	
	private int[,] stage210Data;
	
	private int[,] stage209Data;
	
	private int[,] stage208Data;
	
	private int[,] stage207Data;
	
	private int[,] stage206Data;
	
	private int[,] stage205Data;
	
	private int[,] stage204Data;
	
	private int[,] stage203Data;
	
	private int[,] stage202Data;
	
	private int[,] stage201Data;
	
	private int[,] stage200Data;
	
	private int[,] stage199Data;
	
	private int[,] stage198Data;
	
	private int[,] stage197Data;
	
	private int[,] stage196Data;
	
	private int[,] stage195Data;
	
	private int[,] stage194Data;
	
	private int[,] stage193Data;
	
	private int[,] stage192Data;
	
	private int[,] stage191Data;
	
	private int[,] stage190Data;
	
	private int[,] stage189Data;
	
	private int[,] stage188Data;
	
	private int[,] stage187Data;
	
	private int[,] stage186Data;
	
	private int[,] stage185Data;
	
	private int[,] stage184Data;
	
	private int[,] stage183Data;
	
	private int[,] stage182Data;
	
	private int[,] stage181Data;
	
	private int[,] stage180Data;
	
	private int[,] stage179Data;
	
	private int[,] stage178Data;
	
	private int[,] stage177Data;
	
	private int[,] stage176Data;
	
	private int[,] stage175Data;
	
	private int[,] stage174Data;
	
	private int[,] stage173Data;
	
	private int[,] stage172Data;
	
	private int[,] stage171Data;
	
	private int[,] stage170Data;
	
	private int[,] stage169Data;
	
	private int[,] stage168Data;
	
	private int[,] stage167Data;
	
	private int[,] stage166Data;
	
	private int[,] stage165Data;
	
	private int[,] stage164Data;
	
	private int[,] stage163Data;
	
	private int[,] stage162Data;
	
	private int[,] stage161Data;
	
	private int[,] stage160Data;
	
	private int[,] stage159Data;
	
	private int[,] stage158Data;
	
	private int[,] stage157Data;
	
	private int[,] stage156Data;
	
	private int[,] stage155Data;
	
	private int[,] stage154Data;
	
	private int[,] stage153Data;
	
	private int[,] stage152Data;
	
	private int[,] stage151Data;
	
	private int[,] stage150Data;
	
	private int[,] stage149Data;
	
	private int[,] stage148Data;
	
	private int[,] stage147Data;
	
	private int[,] stage146Data;
	
	private int[,] stage145Data;
	
	private int[,] stage144Data;
	
	private int[,] stage143Data;
	
	private int[,] stage142Data;
	
	private int[,] stage141Data;
	
	private int[,] stage140Data;
	
	private int[,] stage139Data;
	
	private int[,] stage138Data;
	
	private int[,] stage137Data;
	
	private int[,] stage136Data;
	
	private int[,] stage135Data;
	
	private int[,] stage134Data;
	
	private int[,] stage133Data;
	
	private int[,] stage132Data;
	
	private int[,] stage131Data;
	
	private int[,] stage130Data;
	
	private int[,] stage129Data;
	
	private int[,] stage128Data;
	
	private int[,] stage127Data;
	
	private int[,] stage126Data;
	
	private int[,] stage125Data;
	
	private int[,] stage124Data;
	
	private int[,] stage123Data;
	
	private int[,] stage122Data;
	
	private int[,] stage121Data;
	
	private int[,] stage120Data;
	
	private int[,] stage119Data;
	
	private int[,] stage118Data;
	
	private int[,] stage117Data;
	
	private int[,] stage116Data;
	
	private int[,] stage115Data;
	
	private int[,] stage114Data;
	
	private int[,] stage113Data;
	
	private int[,] stage112Data;
	
	private int[,] stage111Data;
	
	private int[,] stage110Data;
	
	private int[,] stage109Data;
	
	private int[,] stage108Data;
	
	private int[,] stage107Data;
	
	private int[,] stage106Data;
	
	private int[,] stage105Data;
	
	private int[,] stage104Data;
	
	private int[,] stage103Data;
	
	private int[,] stage102Data;
	
	private int[,] stage101Data;
	
	/// <summary>
	/// Stage numbers are not zero-padded, so stage100Data and stage10Data differ only by a trailing
	/// digit. A lookup that builds field names from numbers has to format the number exactly as it
	/// appears here.
	/// </summary>
	private int[,] stage100Data;
	
	private int[,] stage99Data;
	
	private int[,] stage98Data;
	
	private int[,] stage97Data;
	
	private int[,] stage96Data;
	
	private int[,] stage95Data;
	
	private int[,] stage94Data;
	
	private int[,] stage93Data;
	
	private int[,] stage92Data;
	
	private int[,] stage91Data;
	
	private int[,] stage90Data;
	
	private int[,] stage89Data;
	
	private int[,] stage88Data;
	
	private int[,] stage87Data;
	
	private int[,] stage86Data;
	
	private int[,] stage85Data;
	
	private int[,] stage84Data;
	
	private int[,] stage83Data;
	
	private int[,] stage82Data;
	
	private int[,] stage81Data;
	
	private int[,] stage80Data;
	
	private int[,] stage79Data;
	
	private int[,] stage78Data;
	
	private int[,] stage77Data;
	
	private int[,] stage76Data;
	
	private int[,] stage75Data;
	
	private int[,] stage74Data;
	
	private int[,] stage73Data;
	
	private int[,] stage72Data;
	
	private int[,] stage71Data;
	
	private int[,] stage70Data;
	
	private int[,] stage69Data;
	
	private int[,] stage68Data;
	
	private int[,] stage67Data;
	
	private int[,] stage66Data;
	
	private int[,] stage65Data;
	
	private int[,] stage64Data;
	
	private int[,] stage63Data;
	
	private int[,] stage62Data;
	
	private int[,] stage61Data;
	
	private int[,] stage60Data;
	
	private int[,] stage59Data;
	
	private int[,] stage58Data;
	
	private int[,] stage57Data;
	
	private int[,] stage56Data;
	
	private int[,] stage55Data;
	
	private int[,] stage54Data;
	
	private int[,] stage53Data;
	
	private int[,] stage52Data;
	
	private int[,] stage51Data;
	
	private int[,] stage50Data;
	
	private int[,] stage49Data;
	
	private int[,] stage48Data;
	
	private int[,] stage47Data;
	
	private int[,] stage46Data;
	
	private int[,] stage45Data;
	
	private int[,] stage44Data;
	
	private int[,] stage43Data;
	
	private int[,] stage42Data;
	
	private int[,] stage41Data;
	
	private int[,] stage40Data;
	
	private int[,] stage39Data;
	
	private int[,] stage38Data;
	
	private int[,] stage37Data;
	
	private int[,] stage36Data;
	
	private int[,] stage35Data;
	
	private int[,] stage34Data;
	
	private int[,] stage33Data;
	
	private int[,] stage32Data;
	
	private int[,] stage31Data;
	
	private int[,] stage30Data;
	
	private int[,] stage29Data;
	
	private int[,] stage28Data;
	
	private int[,] stage27Data;
	
	private int[,] stage26Data;
	
	private int[,] stage25Data;
	
	private int[,] stage24Data;
	
	private int[,] stage23Data;
	
	private int[,] stage22Data;
	
	private int[,] stage21Data;
	
	private int[,] stage20Data;
	
	private int[,] stage19Data;
	
	private int[,] stage18Data;
	
	private int[,] stage17Data;
	
	private int[,] stage16Data;
	
	private int[,] stage15Data;
	
	private int[,] stage14Data;
	
	private int[,] stage13Data;
	
	private int[,] stage12Data;
	
	private int[,] stage11Data;
	
	private int[,] stage10Data;
	
	private int[,] stage9Data;
	
	private int[,] stage8Data;
	
	private int[,] stage7Data;
	
	private int[,] stage6Data;
	
	private int[,] stage5Data;
	
	private int[,] stage4Data;
	
	private int[,] stage3Data;
	
	private int[,] stage2Data;
	
	/// <summary>
	/// Stage numbering starts at 1 and there is no stage0Data. A zero-based stage index therefore
	/// has to be increased by one before it is matched to one of these fields; for example, index 0
	/// maps to stage1Data.
	/// </summary>
	private int[,] stage1Data;
}
