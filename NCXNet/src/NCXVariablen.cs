/*
 * Collects the fixed string names a job file is read by: five block headers, the keys inside
 * blocks grouped by prefix (JOB_, BAR_, BAR_BFT_, MACRO_, WORK_), and the TYPE_ work names. The
 * class holds only constants.
 */
namespace NCXNet
{
    /// <summary>
    /// Block headers, keys and work type names of a job file. Keys are compared ignoring case,
    /// except WORK_NO, which is compared with a lower-cased key.
    /// </summary>
    static class NCXVariablen
    {
        public const string JOB = "job";
        public const string BAR = "bar";
        public const string MACRO = "macro";
        public const string WORK = "work";
        public const string CUT = "cut";

        /// <summary>
        /// Apart from info, the job keys contain dots, hyphens and German words. Only case is
        /// ignored in comparison, so their punctuation must stay exactly as written.
        /// </summary>
        public const string JOB_INFO = "info";
        public const string JOB_NO = "Jon-Nr.";
        public const string JOB_IDENTNO = "Auftrags-Nr.";
        public const string JOB_USERSTRING = "Auftrags-Bemerkung";

        public const string BAR_IDENTNO = "identno";
        public const string BAR_DESCRIPTION = "description";
        public const string BAR_SURFACE = "surface";
        public const string BAR_COLOR = "color";
        public const string BAR_COUNT = "count";
        public const string BAR_LENGTH = "length";
        public const string BAR_WIDTH = "width";
        public const string BAR_HEIGHT = "height";
        /// <summary>
        /// This is the prefix of the support keys: with support number N = 2, for example, the
        /// BAR_BFT_ names follow "bft2".
        /// </summary>
        public const string BAR_BFT = "bft";
        public const string BAR_COLBOX = "colbox";
        /// <summary>
        /// maxDistMid through fileDB are camel-cased unlike the other bar keys. Case is ignored
        /// when comparing, so this does not change matching.
        /// </summary>
        public const string BAR_MAXDISTMID = "maxDistMid";
        public const string BAR_MAXDISTEND = "maxDistEnd";
        public const string BAR_USERSTRING = "userString";
        public const string BAR_FILEDB = "fileDB";

        // support names, following "bft<N>"
        public const string BAR_BFT_OFFSETX = "offset0x";
        public const string BAR_BFT_OFFSETY = "offset0y";
        public const string BAR_BFT_OFFSETZ = "offset0z";
        /// <summary>
        /// offset0y is a prefix of offset0y2, so keys must be compared whole; a starts-with test
        /// for offset0y would also take offset0y2.
        /// </summary>
        public const string BAR_BFT_OFFSETY2 = "offset0y2";
        /// <summary>
        /// The size and translation keys come in two sets that differ only in the last letter, s or
        /// m (lengths and lengthm), another reason to compare whole keys.
        /// </summary>
        public const string BAR_BFT_LENGTHS = "lengths";
        public const string BAR_BFT_WIDTHS = "widths";
        public const string BAR_BFT_HEIGHTS = "heights";
        public const string BAR_BFT_TRANSXS = "transxs";
        public const string BAR_BFT_TRANSYS = "transys";
        public const string BAR_BFT_TRANSZS = "transzs";
        public const string BAR_BFT_LENGTHM = "lengthm";
        public const string BAR_BFT_WIDTHM = "widthm";
        public const string BAR_BFT_HEIGHTM = "heightm";
        public const string BAR_BFT_TRANSXM = "transxm";
        public const string BAR_BFT_TRANSYM = "transym";
        public const string BAR_BFT_TRANSZM = "transzm";
        public const string BAR_BFT_IDENTNO = "identNo";

        public const string MACRO_IDENT = "WkzID";

        public const string WORK_TYPE = "workType";
        public const string WORK_PARENT = "WpName";
        /// <summary>
        /// X1 and Y1 are upper case while x2, y2, xm and ym are not. With case ignored, "x1" in a
        /// file matches X1 as well.
        /// </summary>
        public const string WORK_X1 = "X1";
        public const string WORK_Y1 = "Y1";
        public const string WORK_HEIGHT = "Hoehe";
        public const string WORK_XMIRROR = "X-Spiegel";
        public const string WORK_SIDE = "Seite";
        public const string WORK_COMMENT = "comment";
        public const string WORK_PRIORITY = "priority";
        public const string WORK_X2 = "x2";
        public const string WORK_Y2 = "y2";
        public const string WORK_XM = "xm";
        public const string WORK_YM = "ym";
        public const string WORK_REFPOINT = "refpoint";
        public const string WORK_DEPTH = "depth";
        public const string WORK_ANGLE = "angle";
        public const string WORK_MILLDIR = "millDirn";
        public const string WORK_MILLCORR = "millCorrn";
        public const string WORK_PANGLEX = "pAnglex";
        public const string WORK_PANGLEZ = "pAnglez";
        public const string WORK_PTRANSX = "pTransx";
        public const string WORK_PTRANSY = "pTransy";
        public const string WORK_PTRANSZ = "pTransz";
        public const string WORK_DTSECINTR = "dtSecIntru";
        public const string WORK_DTSECEXTR = "dtSecExtr";
        public const string WORK_DTSTEP = "dtStep";
        public const string WORK_CONTOUR = "contour";
        public const string WORK_BROACH = "broach";
        public const string WORK_ROTATION = "rotation";
        public const string WORK_TOOLID = "toolID";
        public const string WORK_DRILLCORR = "drillCorr";
        public const string WORK_MACHCOND = "machCond";
        /// <summary>
        /// This must stay lower case: the key is lower-cased before comparison, so "NUM" or "Num"
        /// in a file becomes "num" and matches, while a constant holding capitals could never
        /// match.
        /// </summary>
        public const string WORK_NO = "num";
        // ten characters, followed by the parameter number
        public const string WORK_USERPARAM = "wUserParam";
        public const string WORK_TLENGTHCORR = "toolLengthCorr";
        public const string WORK_CLENGTHCORR = "cLengthCorr";
        public const string WORK_FEEDRATE = "feedrate";
        public const string WORK_CYCLE = "cycle";

        /// <summary>
        /// There are eight names, one for each workType member except FREE_MILLING. They drop the
        /// underscores and use camel case, for example counterSink for COUNTER_SINK.
        /// </summary>
        public const string TYPE_CIRCLE_POCKET = "circlePocket";
        public const string TYPE_DRILL = "drill";
        public const string TYPE_LONGHOLE = "longhole";
        public const string TYPE_RECTANGLE_POCKET = "rectanglePocket";
        public const string TYPE_TAP = "tap";
        public const string TYPE_COUNTER_SINK = "counterSink";
        public const string TYPE_SAW_CUT = "sawCut";
        public const string TYPE_LINE = "line";
    }
}
