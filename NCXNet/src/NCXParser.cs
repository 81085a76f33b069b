/*
 * Reads a text file made of ':'-headed blocks of key=value lines and builds a CJob with its bars
 * and their elements from it. loadNCXFile loads every line, trimmed, into memory and splits the
 * lines into blocks at header lines. It hands each block's line range to parseBlock, which picks
 * parseJob, parseBar, parseMacro, parseWork or parseCut by the header name. These parsers match
 * keys case-insensitively, most of them against NCXVariablen constants, and store the converted
 * values through setters, rounding decimals to three places with a fixed '.' decimal format.
 * Shared state ties the blocks together: m_job receives bars, and activeBar, set by the latest bar
 * block, receives every macro, work and cut object, so the order of blocks in the file decides
 * which bar owns each element.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Collections.Specialized;
using System.Text.RegularExpressions;
using System.Globalization;

namespace NCXNet
{
    /// <summary>
    /// Holds state for one loadNCXFile run: the job being built and the most recently parsed bar
    /// and macro. The block parsers rely on being called in file order with that state in place.
    /// </summary>
    class NCXParser
    {
        /// <summary>
        /// Result of the latest loadNCXFile call. It is replaced by a new CJob on every load and is
        /// null before the first one; parseJob and parseBar write into it.
        /// </summary>
        private CJob m_job;
        /// <summary>
        /// Fixed number format given to every decimal conversion, so '12.5' reads as twelve and a
        /// half whatever culture the machine runs under.
        /// </summary>
        private NumberFormatInfo provider;
        /// <summary>
        /// Macro object of the most recent macro block, set by parseMacro.
        /// </summary>
        private Macro activeMacro;
        /// <summary>
        /// Bar object of the most recent bar block. parseMacro, parseWork and parseCut append their
        /// objects to it, so each of those blocks belongs to the nearest bar block above it in the
        /// file, and a bar block must come before the first of them.
        /// </summary>
        private NCXNetBar activeBar;
        
        /// <summary>
        /// Only sets up the number format; m_job stays null until loadNCXFile runs.
        /// </summary>
        public NCXParser()
        {
            provider = new NumberFormatInfo();
            provider.NumberDecimalSeparator = ".";
            // Double conversions with this format also accept ',' as thousands grouping, so
            // '1,234.5' reads as 1234.5.
            provider.NumberGroupSeparator = ",";
        }

        /// <summary>
        /// Returns the job built by the last loadNCXFile call, or null if none has run.
        /// </summary>
        public CJob getJob()
        {
            return m_job;
        }

        
        /// <summary>
        /// Works in two stages: it reads the whole file into a StringCollection, then makes one
        /// pass that finds header lines (first character ':') and passes each block's index range
        /// to parseBlock. Each range starts at the block's header line, so every parser receives
        /// its own header at index start.
        /// </summary>
        public void loadNCXFile(string fileName)
        {
            int i;
            int start=-1;
            StringCollection collection;

            // A fresh job on each call, so bars from an earlier file never mix into this one.
            m_job = new CJob();
            // Get file as stream
            StreamReader file = new StreamReader(fileName, Encoding.Default);
            // Create StringCollection
            collection = new StringCollection();

            // Add lines to StringCollection
            if (!file.EndOfStream)
                do
                {
                    string line;
                    line = file.ReadLine();
                    // Only spaces and tabs at both ends are removed. A whitespace-only line
                    // becomes an empty string and stays in the collection, so indexes keep
                    // matching file lines and empty lines can reach the parsers.
                    line = line.Trim(new char[] { ' ', '\t' });
                    collection.Add(line);
                } while (!file.EndOfStream);
            file.Close();

            // Parse ncxfile
            for (i = 0; i < collection.Count; i++)
            {
                // Empty lines are never block boundaries; only non-empty lines take part in the
                // header test below.
                string line = collection[i];

                // Identify blocks
                if (!string.IsNullOrEmpty(line))
                    if (line[0] == ':' || i == collection.Count - 1)
                    {
                        // The first header only opens a block. Lines before it are never parsed.
                        // A data line that ends the file is the last line of the open block.
                        if (start == -1)
                            start = i;
                        else
                        {
                            parseBlock(start, line[0] == ':' ? i - 1 : i, collection);
                            start = i;
                        }
                    }
                if (string.IsNullOrEmpty(line) && i == collection.Count - 1 && start != -1)
                {
                    parseBlock(start, i - 1, collection);
                }
            }
        }// end loadNCXFile

        /// <summary>
        /// Chooses the parser for one block by its header name, compared case-insensitively with
        /// the NCXVariablen header names. A header that matches none of them is ignored together
        /// with all its lines.
        /// </summary>
        public void parseBlock(int start, int end, StringCollection coll)
        {
            // Drops the leading ':'. The rest must equal a header name exactly, so any extra text
            // after the name makes the block unrecognised.
            String line = coll[start].Substring(1); // :job -> job, :bar -> bar
            
            // Each test stands on its own; the chosen parser receives the full range including the
            // header line, which every parser except parseCut starts after.
            if (line.Equals(NCXVariablen.JOB, StringComparison.OrdinalIgnoreCase))
                parseJob(start, end, coll);
            if (line.Equals(NCXVariablen.BAR, StringComparison.OrdinalIgnoreCase))
                parseBar(start, end, coll);
            if (line.Equals(NCXVariablen.MACRO, StringComparison.OrdinalIgnoreCase))
                parseMacro(start, end, coll);
            if (line.Equals(NCXVariablen.WORK, StringComparison.OrdinalIgnoreCase))
                parseWork(start, end, coll);
            if (line.Equals(NCXVariablen.CUT, StringComparison.OrdinalIgnoreCase))
                parseCut(start, end, coll);            
        }

        /// <summary>
        /// Reads job-level values, from start + 1 to end inclusive, like parseWork and parseBar.
        /// </summary>
        public void parseJob(int start, int end, StringCollection coll)
        {
            int i;
            string line;                        
            // Kept across loop passes: a line without '=' leaves the previous line's value in
            // place, and before the first '=' line it is null.
            string valueAsString = null;
                                   
            for (i = start + 1; i <= end; i++)
            {
                line = coll[i];
                string varString;
                // Only the text between the first and second '=' becomes the value, so 'info=a=b'
                // stores 'a'.
                string[] items = line.Split(new char[] { '=' });

                // The key loses surrounding whitespace and quotes before it is compared.
                varString = normalizeString(items[0]);

                // Lines without '=', such as empty lines, leave valueAsString unchanged; their key
                // matches no job field unless it names one.
                if (items.Length > 1)
                    valueAsString = normalizeString(items[1]);

                // info
                if (varString.Equals(NCXVariablen.JOB_INFO, StringComparison.OrdinalIgnoreCase))
                    m_job.setInfo(valueAsString);
                // Jon-Nr.
                else if (varString.Equals(NCXVariablen.JOB_NO, StringComparison.OrdinalIgnoreCase))
                    m_job.setJobNo(Convert.ToInt32(valueAsString));
                // Auftrags-Nr.,
                if (varString.Equals(NCXVariablen.JOB_IDENTNO, StringComparison.OrdinalIgnoreCase))
                    m_job.setIdentNo(normalizeString(valueAsString));
                // Auftrags-Bemerkung
                else if (varString.Equals(NCXVariablen.JOB_USERSTRING, StringComparison.OrdinalIgnoreCase))
                    m_job.setUserString(normalizeString(valueAsString));
            }// end for
        }

        /// <summary>
        /// Creates one Macro per macro block and fills it from the block's lines. Each recognised
        /// key needs a value after '='. Coordinates and height go through the fixed format and are
        /// rounded to three decimals, e.g. 12.34567 becomes 12.346.
        /// </summary>
        public void parseMacro(int start, int end, StringCollection coll)
        {
            int i;
            string line, key;
            Macro macro = new Macro();

            // Recorded as the active macro and attached to activeBar before any field is read, so
            // the bar lists it in file order; a bar block must have been parsed earlier.
            activeMacro = macro;
            activeBar.addBarElem(macro);
            // Macro             REM ":Macro"                          |
            // |  WkzID          REM "WerkzeugKennung"                 |
            // |  WpName         REM "Werkstück-Parent-Bezeichnung"    |
            // |  X1             REM "Werkstück-Startpunkt/X"          |
            // |  Y1             REM "Werkstück-Startpunkt/Y"          |
            // |  Z1             REM "Werkstück-Startpunkt/Z"          |
            // |  Hoehe          REM "Werkstückhöhe"                   |
            // |  X-Spiegel      REM "Funktion X-Spiegelung"           |
            // \ Seite           REM "Seite 1 oder 2"
            string[] splitLine;

            // Reads from the line after the header to end inclusive. An empty line splits into one
            // empty key and matches nothing.
            for (i = start + 1; i <= end; i++)
            {
                line = coll[i];                
                splitLine = line.Split(new char[] { '=' });
                key = (string)splitLine.GetValue(0);
                // Only the key is trimmed. The two text values are normalised, while the numbers
                // are converted directly: the mirror value with the fixed format, the side with
                // int.Parse under the current culture.
                key = key.Trim();

                // WkzID
                if (key.Equals(NCXVariablen.MACRO_IDENT, StringComparison.OrdinalIgnoreCase))
                    macro.setMacroIdent(normalizeString((string)splitLine.GetValue(1)));
                // WpName
                else if (key.Equals(NCXVariablen.WORK_PARENT, StringComparison.OrdinalIgnoreCase))
                    macro.setParent(normalizeString((string)splitLine.GetValue(1)));
                // X1
                else if (key.Equals(NCXVariablen.WORK_X1, StringComparison.OrdinalIgnoreCase))
                    macro.setX1(Math.Round(Double.Parse(splitLine[1], provider), 3));
                // Y1
                else if (key.Equals(NCXVariablen.WORK_Y1, StringComparison.OrdinalIgnoreCase))
                    macro.setY1(Math.Round(Double.Parse(splitLine[1], provider), 3));
                // Hoehe
                else if (key.Equals(NCXVariablen.WORK_HEIGHT, StringComparison.OrdinalIgnoreCase))
                    macro.setHeight1(Math.Round(Double.Parse(splitLine[1], provider), 3));
                // X-Spiegel       REM "Funktion X-Spiegelung"
                else if (key.Equals(NCXVariablen.WORK_XMIRROR, StringComparison.OrdinalIgnoreCase))
                    macro.setXMirror(Convert.ToInt32(splitLine[1], provider));
                // Seite           REM "Seite 1 oder 2"
                else if (key.Equals(NCXVariablen.WORK_SIDE, StringComparison.OrdinalIgnoreCase))
                    macro.setSide(int.Parse(splitLine[1]));
            }// end for
        }

        /// <summary>
        /// Builds one machining element from a work block in two passes over the same lines. The
        /// first pass finds the type line and creates the matching subclass, which has to exist
        /// before any other value can be stored. The second pass fills that object. Values lose a
        /// trailing '//' comment unless quoted, decimals are converted with the fixed format and
        /// rounded to three places, and integers use Convert.ToInt32.
        /// </summary>
        public void parseWork(int start, int end, StringCollection coll)
        {
            CWork work = null;
            int i;
            string sLine, valueAsString;
            Enum type = null;

            string[] splitLine;
            string varString;
            string lineNormalized;
            string parent;

            DepthEntry entry;
            string value;
            int index;
            bool boEntryFound;

            List<DepthEntry> entries;

            bool isQuoted;

            int commentPos;
            
            // Not anchored: it matches any key that contains 'ww' followed by a digit. Because the
            // test sits in the middle of the else-if chain, a later key name containing such text
            // would never reach its own branch.
            Regex rxWW = new Regex("ww\\d");
            // Matches 'wdt', one or more digits, then d, f or m, anywhere in the key. The field
            // set later depends on the key's last character, not on the letter this pattern
            // matched.
            Regex rxWDT = new Regex("wdt\\d+(d|f|m)");

            // workType
            for (i = start + 1; i <= end; i++)
            {
                sLine = coll[i];
                char[] seperators = new char[] { '=' };
                splitLine = sLine.Split(seperators);
                varString = (string)splitLine.GetValue(0);
                varString = varString.ToLower().Trim();

                // Only the first type line counts: the loop breaks once the object exists, and the
                // second pass has no branch for this key.
                if (varString.Equals(NCXVariablen.WORK_TYPE, StringComparison.OrdinalIgnoreCase))
                {
                    value = normalizeString((string)splitLine.GetValue(1));

                    // Reset for each type line, so an unrecognised name leaves type null rather
                    // than a value from before.
                    type = null;

                    // The value is normalised first, so surrounding quotes and letter case do not
                    // matter when the type is named.
                    if (value.Equals(NCXVariablen.TYPE_CIRCLE_POCKET, StringComparison.OrdinalIgnoreCase))
                        type = WorkType.workType.CIRCLE_POCKET;
                    else if (value.Equals(NCXVariablen.TYPE_DRILL, StringComparison.OrdinalIgnoreCase))
                        type = WorkType.workType.DRILL;
                    else if (value.Equals(NCXVariablen.TYPE_LONGHOLE, StringComparison.OrdinalIgnoreCase))
                        type = WorkType.workType.LONGHOLE;
                    else if (value.Equals(NCXVariablen.TYPE_RECTANGLE_POCKET, StringComparison.OrdinalIgnoreCase))
                        type = WorkType.workType.RECTANGLE_POCKET;
                    else if (value.Equals(NCXVariablen.TYPE_TAP, StringComparison.OrdinalIgnoreCase))
                        type = WorkType.workType.TAP;
                    else if (value.Equals(NCXVariablen.TYPE_COUNTER_SINK, StringComparison.OrdinalIgnoreCase))
                        type = WorkType.workType.COUNTER_SINK;
                    else if (value.Equals(NCXVariablen.TYPE_SAW_CUT, StringComparison.OrdinalIgnoreCase))
                        type = WorkType.workType.SAW_CUT;
                    else if (value.Equals(NCXVariablen.TYPE_LINE, StringComparison.OrdinalIgnoreCase))
                        type = WorkType.workType.LINE;

                    // A recognised type builds its own subclass; only the fallback path below
                    // calls setWorkType.
                    if (type != null)
                    {
                        switch ((WorkType.workType)type)
                        {
                            case WorkType.workType.DRILL:
                                work = new Drill();
                                break;
                            case WorkType.workType.CIRCLE_POCKET:
                                work = new CirclePocket();
                                break;
                            case WorkType.workType.LONGHOLE:
                                work = new Longhole();
                                break;
                            case WorkType.workType.RECTANGLE_POCKET:
                                work = new RectanglePocket();
                                break;
                            case WorkType.workType.LINE:
                                work = new Line();
                                break;
                            case WorkType.workType.TAP:
                                work = new Tap();
                                break;
                            case WorkType.workType.SAW_CUT:
                                work = new Sawcut();
                                break;
                            case WorkType.workType.COUNTER_SINK:
                                work = new Countersink();
                                break;
                            case WorkType.workType.FREE_MILLING:
                            default:
                                work = new CWork();
                                work.setWorkType(type);
                                break;
                        }
                    }
                    else
                    {
                        // An unrecognised type name still produces a plain CWork, with a null work
                        // type.
                        work = new CWork();
                        work.setWorkType(type);
                    }

                    // Linked both ways: the element points to the active bar and the bar lists it.
                    // The second pass needs this object, so a work block must contain a type line.
                    work.setParentBar(activeBar);
                    activeBar.addBarElem(work);
                    break;
                }// end if
            }

            // Other parameters 
            bool boParentOnce = false;            

            // Second pass: each line is split on '=' again and its key is lower-cased and trimmed.
            // The first matching branch of the chain below handles it, and unknown keys are
            // skipped.
            for (i = start + 1; i <= end; i++)
            {
                sLine = coll[i];
                char[] seperators = new char[] { '=' };
                splitLine = sLine.Split(seperators);
                varString = (string)splitLine.GetValue(0);
                varString = varString.ToLower().Trim();
                // Reset on every line, so a line without '=' gets an empty value rather than the
                // previous line's.
                valueAsString = "";

                // extract parameter
                if (splitLine.Length > 1)
                {
                    valueAsString = (string)splitLine.GetValue(1);
                    valueAsString = valueAsString.Trim();

                    // Remove comments (//) from line (check if quoted string)
                    isQuoted = false;
                    // A value counts as quoted only if it both starts and ends with a double
                    // quote. Unquoted values lose everything from the first '//' on: '10.5 //
                    // edge' keeps '10.5', while '"a" // note' is not quoted as a whole and becomes
                    // '"a"'.
                    if (valueAsString.Length > 0 && valueAsString[0] == '"' &&
                        valueAsString[valueAsString.Length - 1] == '"')
                        isQuoted = true;

                    commentPos = valueAsString.IndexOf("//");
                    if (commentPos > -1 && !isQuoted)
                    {
                        // remove comment
                        valueAsString = valueAsString.Remove(commentPos);
                        // remove whitespaces
                        valueAsString = valueAsString.Trim();
                    }
                }

                // work comment
                if (varString.Equals(NCXVariablen.WORK_COMMENT, StringComparison.OrdinalIgnoreCase))
                {
                    // Comment and parent are normalised, so their surrounding quotes go; toolID
                    // and machCond further down keep theirs.
                    lineNormalized = normalizeString(valueAsString);
                    work.setComment(lineNormalized);
                }
                // parent
                else if (varString.Equals(NCXVariablen.WORK_PARENT, StringComparison.OrdinalIgnoreCase)
                    && boParentOnce == false)
                {
                    // boParentOnce lets only the first parent line of the block set the parent;
                    // later parent lines skip this branch.
                    parent = normalizeString(valueAsString);
                    work.setParent(parent);

                    boParentOnce = true;
                }
                // side
                else if (varString.Equals(NCXVariablen.WORK_SIDE, StringComparison.OrdinalIgnoreCase))
                {
                    // Side, priority and the other integer fields are converted without the fixed
                    // format, under the current culture.
                    work.setSide(Convert.ToInt32(valueAsString));
                }
                // priority
                else if (varString.Equals(NCXVariablen.WORK_PRIORITY, StringComparison.OrdinalIgnoreCase))
                {
                    work.setPriority(Convert.ToInt32(valueAsString));
                }
                // x1
                else if (varString.Equals(NCXVariablen.WORK_X1, StringComparison.OrdinalIgnoreCase))
                {
                    // Each coordinate line replaces one axis and keeps the other from the current
                    // point, so x1 and y1 may come in either order and combine into one point. The
                    // second point and the middle point below work the same way.
                    double x = Math.Round(Convert.ToDouble(valueAsString, provider), 3);
                    double y = work.getPoint1().getY();
                    work.setPoint1(x, y);
                }
                // y1
                else if (varString.Equals(NCXVariablen.WORK_Y1, StringComparison.OrdinalIgnoreCase))
                {
                    double x = work.getPoint1().getX();
                    double y = Math.Round(Convert.ToDouble(valueAsString, provider), 3);
                    work.setPoint1(x, y);
                }
                // x2
                else if (varString.Equals(NCXVariablen.WORK_X2, StringComparison.OrdinalIgnoreCase))
                {
                    double y = work.getPoint2().getY();
                    double x = Math.Round(Convert.ToDouble(valueAsString, provider), 3);
                    work.setPoint2(x, y);
                }
                // y2
                else if (varString.Equals(NCXVariablen.WORK_Y2, StringComparison.OrdinalIgnoreCase))
                {
                    double x = work.getPoint2().getX();
                    double y = Math.Round(Convert.ToDouble(valueAsString, provider), 3);

                    work.setPoint2(x, y);
                }
                //xm
                else if (varString.Equals(NCXVariablen.WORK_XM, StringComparison.OrdinalIgnoreCase))
                {
                    double x = Math.Round(Convert.ToDouble(valueAsString, provider), 3);
                    double y = work.getPointM().getY();
                    work.setPointM(x, y);
                }
                //ym
                else if (varString.Equals(NCXVariablen.WORK_YM, StringComparison.OrdinalIgnoreCase))
                {
                    double y = Math.Round(Convert.ToDouble(valueAsString, provider), 3);
                    double x = work.getPointM().getX();
                    work.setPointM(x, y);
                }
                // refpoint
                else if (varString.Equals(NCXVariablen.WORK_REFPOINT, StringComparison.OrdinalIgnoreCase))
                {
                    work.setRefPoint(Convert.ToInt32(valueAsString));
                }
                // height
                else if (varString.Equals(NCXVariablen.WORK_HEIGHT, StringComparison.OrdinalIgnoreCase))
                {
                    work.setHeight(Math.Round(Convert.ToDouble(valueAsString, provider), 3));
                }
                // depth
                else if (varString.Equals(NCXVariablen.WORK_DEPTH, StringComparison.OrdinalIgnoreCase))
                {
                    work.setDepth(Math.Round(Convert.ToDouble(valueAsString, provider), 3));
                }
                // angle
                else if (varString.Equals(NCXVariablen.WORK_ANGLE, StringComparison.OrdinalIgnoreCase))
                {
                    work.setAngle(Math.Round(Convert.ToDouble(valueAsString, provider), 3));
                }
                // generic parameter
                else if (rxWW.IsMatch(varString))
                {
                    // The character at index 2 of the key is taken as the digit and slot digit - 1
                    // of the parameter array is set: 'ww1' fills slot 0 and 'ww3' slot 2. Only
                    // that one character is read, so 'ww12' also fills slot 0.
                    int digit = (int)Char.GetNumericValue(varString, 2);
                    work.getArrParam().SetValue(Math.Round(Convert.ToDouble(valueAsString, provider), 3), digit - 1);
                }
                // millDirn
                else if (varString.Equals(NCXVariablen.WORK_MILLDIR, StringComparison.OrdinalIgnoreCase))
                {
                    work.setMillDir(Convert.ToInt32(valueAsString));
                }
                //millCorrn
                else if (varString.Equals(NCXVariablen.WORK_MILLCORR, StringComparison.OrdinalIgnoreCase))
                {
                    work.setMillCorr(Convert.ToInt32(valueAsString));
                }
                // pAnglex
                else if (varString.Equals(NCXVariablen.WORK_PANGLEX, StringComparison.OrdinalIgnoreCase))
                {
                    work.setPAngleX(Math.Round(Convert.ToDouble(valueAsString, provider), 3));
                }
                // pAnglez
                else if (varString.Equals(NCXVariablen.WORK_PANGLEZ, StringComparison.OrdinalIgnoreCase))
                {
                    work.setPAngleZ(Math.Round(Convert.ToDouble(valueAsString, provider), 3));
                }
                // pTransx
                else if (varString.Equals(NCXVariablen.WORK_PTRANSX, StringComparison.OrdinalIgnoreCase))
                {
                    double transX = Math.Round(Convert.ToDouble(valueAsString, provider), 3);
                    work.setPTransX(transX);
                }
                // pTransy
                else if (varString.Equals(NCXVariablen.WORK_PTRANSY, StringComparison.OrdinalIgnoreCase))
                {
                    double transY = Math.Round(Convert.ToDouble(valueAsString, provider), 3);
                    work.setPTransY(transY);
                }
                // pTransz
                else if (varString.Equals(NCXVariablen.WORK_PTRANSZ, StringComparison.OrdinalIgnoreCase))
                {
                    double transZ = Math.Round(Convert.ToDouble(valueAsString, provider), 3);
                    work.setPTransZ(transZ);
                }
                // dtSecIntru
                else if (varString.Equals(NCXVariablen.WORK_DTSECINTR, StringComparison.OrdinalIgnoreCase))
                {
                    work.setDTSecIntr(Convert.ToInt32(valueAsString));
                }
                // dtSecExtr
                else if (varString.Equals(NCXVariablen.WORK_DTSECEXTR, StringComparison.OrdinalIgnoreCase))
                {
                    work.setDTSecExtr(Convert.ToInt32(valueAsString));
                }
                // dtStep
                else if (varString.Equals(NCXVariablen.WORK_DTSTEP, StringComparison.OrdinalIgnoreCase))
                    work.setDTStep(Math.Round(Convert.ToDouble(valueAsString, provider), 3));
                // depth entries
                else if (rxWDT.IsMatch(varString))
                {
                    // extract digit (part of property) -> wdt f
                    index = (int)Char.GetNumericValue(varString, 3);
                    // starts with third character bc wdt is a prefix

                    boEntryFound = false;

                    // the list in work -> entries
                    entries = work.getDepthList();
                    
                    // store the entry with the given index
                    entry = null;

                    // The index came from the single character at index 3 of the key, so 'wdt2d'
                    // gives 2 and 'wdt12f' gives 1. The search has no break, so if several entries
                    // share an index, the last one is used.
                    foreach (DepthEntry p in entries)
                    {
                        if (p.getIndex() == index)
                        {
                            entry = p;
                            boEntryFound = true;
                        }
                    }

                    // create a new entry
                    if (entry == null)
                    {
                        // First line for this index: a new entry is created, filled below and
                        // appended only after that.
                        entry = new DepthEntry();
                        entry.setIndex(index);
                    }

                    // The key's last character picks the field. Lines with the same index merge
                    // into one entry, e.g. 'wdt1d=5' and 'wdt1f=200' give one entry with depth 5
                    // and feedrate 200.
                    char lastChar = varString[varString.Length - 1];

                    if (lastChar.CompareTo('f') == 0)
                    {
                        entry.setFeedrate(Math.Round(Convert.ToDouble(valueAsString, provider), 3));
                    }
                    if (lastChar.CompareTo('d') == 0)
                    {
                        entry.setDepth(Math.Round(Convert.ToDouble(valueAsString, provider), 3));
                    }
                    if (lastChar.CompareTo('m') == 0)
                    {
                        // The material flag is true only for the value 1; 0 or any other integer
                        // gives false.
                        if (Convert.ToInt32(valueAsString, provider) == 1)
                            entry.setMaterial(true);
                        else
                            entry.setMaterial(false);
                    }

                    // Appended only when it was newly created, so an existing entry is updated
                    // instead of added a second time.
                    if (!boEntryFound)
                    {
                        entries.Add(entry);
                    }
                }
                // contour
                else if (varString.Equals(NCXVariablen.WORK_CONTOUR, StringComparison.OrdinalIgnoreCase))
                {
                    work.setContour(Convert.ToInt32(valueAsString));
                }
                // broach
                else if (varString.Equals(NCXVariablen.WORK_BROACH, StringComparison.OrdinalIgnoreCase))
                {
                    work.setBroach(Convert.ToInt32(valueAsString));
                }
                // rotation
                else if (varString.Equals(NCXVariablen.WORK_ROTATION, StringComparison.OrdinalIgnoreCase))
                {
                    work.setRotation(Convert.ToInt32(valueAsString));
                }
                // toolID
                else if (varString.Equals(NCXVariablen.WORK_TOOLID, StringComparison.OrdinalIgnoreCase))
                {
                    // The tool ID and, below, machCond are stored as the comment-stripped raw
                    // text, without normalising.
                    work.setToolID(valueAsString);
                }
                // drillCorr
                else if (varString.Equals(NCXVariablen.WORK_DRILLCORR, StringComparison.OrdinalIgnoreCase))
                {
                    work.setDrillCorr(Convert.ToInt32(valueAsString));
                }
                // machCond
                else if (varString.Equals(NCXVariablen.WORK_MACHCOND, StringComparison.OrdinalIgnoreCase))
                {
                    work.setMachineCond(valueAsString);
                }
                // num
                else if (varString.Equals(NCXVariablen.WORK_NO, StringComparison.Ordinal))
                {
                    // This is the only test here that uses an ordinal, case-sensitive comparison;
                    // since varString is already lower-case, it matches only a lower-case
                    // constant.
                    work.setNo(Convert.ToInt32(valueAsString));
                }
                // generic user param
                else if (varString.StartsWith(NCXVariablen.WORK_USERPARAM, StringComparison.OrdinalIgnoreCase))
                {
                    // Everything after the first ten characters of the key is converted to the
                    // integer index and passed on unchanged, so unlike the ww parameters it is not
                    // reduced by one.
                    int digit = Convert.ToInt32(varString.Remove(0, 10));
                    work.setUserParam(Math.Round(Convert.ToDouble(valueAsString, provider), 3), digit);
                }
                // toolLengthCorr
                else if (varString.Equals(NCXVariablen.WORK_TLENGTHCORR, StringComparison.OrdinalIgnoreCase))
                {
                    work.setToolLengthCorr(Math.Round(Convert.ToDouble(valueAsString, provider), 3));
                }
                // cLengthCorr
                else if (varString.Equals(NCXVariablen.WORK_CLENGTHCORR, StringComparison.OrdinalIgnoreCase))
                {
                    work.setCLengthCorr(Math.Round(Convert.ToDouble(valueAsString, provider), 3));
                }
                // feedrate
                else if (varString.Equals(NCXVariablen.WORK_FEEDRATE, StringComparison.OrdinalIgnoreCase))
                {
                    work.setFeedrate(Math.Round(Convert.ToDouble(valueAsString, provider), 3));
                }
                // cycle
                else if (varString.Equals(NCXVariablen.WORK_CYCLE, StringComparison.OrdinalIgnoreCase))
                {
                    work.setCycle(Convert.ToInt32(valueAsString));
                }

            }// end for
        }

        /// <summary>
        /// Creates a bar from a bar block and makes it the target for the macro, work and cut
        /// blocks that follow. Keys and values are normalised. Lengths and sizes are rounded to
        /// three decimals, while the colbox numbers and the two maximum distances are stored
        /// unrounded.
        /// </summary>
        public void parseBar(int start, int end, StringCollection coll)
        {
            int i;
            string line, key;
            // Kept across lines: a line without '=' reuses the previous value, and before any '='
            // line it is null.
            string value = null;
            NCXNetBar bar = new NCXNetBar();

            activeBar = bar;
            // The bar is added to the job before its lines are read, so the job lists bars in file
            // order.
            m_job.addBar(bar);
            string[] items;

            // bar
            for (i = start + 1; i <= end; i++)
            {
                line = coll[i];

                char[] seperator = new char[] { '=' };
                string[] split = line.Split(seperator);

                key = normalizeString(split[0]);    // > Key-String
                // The value is normalised, so '"red"' and 'red' store the same text.
                if (split.Length > 1)
                    value = normalizeString(split[1]);  // > Value-String

                // identno - identifier number
                if (key.Equals(NCXVariablen.BAR_IDENTNO, StringComparison.OrdinalIgnoreCase))
                    bar.setIdentNo(value);
                // description
                else if (key.Equals(NCXVariablen.BAR_DESCRIPTION, StringComparison.OrdinalIgnoreCase))
                    bar.setDescription(value);
                // surface
                else if (key.Equals(NCXVariablen.BAR_SURFACE, StringComparison.OrdinalIgnoreCase))
                    bar.setSurface(value);
                // color
                else if (key.Equals(NCXVariablen.BAR_COLOR, StringComparison.OrdinalIgnoreCase))
                    bar.setColor(value);
                // count
                else if (key.Equals(NCXVariablen.BAR_COUNT, StringComparison.OrdinalIgnoreCase))
                    bar.setCount(Convert.ToInt32(value));
                // length
                else if (key.Equals(NCXVariablen.BAR_LENGTH, StringComparison.OrdinalIgnoreCase))
                    bar.setLength(Math.Round(Convert.ToDouble(value, provider), 3));
                // width
                else if (key.Equals(NCXVariablen.BAR_WIDTH, StringComparison.OrdinalIgnoreCase))
                    bar.setWidth(Math.Round(Convert.ToDouble(value, provider), 3));
                // height
                else if (key.Equals(NCXVariablen.BAR_HEIGHT, StringComparison.OrdinalIgnoreCase))
                    bar.setHeight(Math.Round(Convert.ToDouble(value, provider), 3));
                // bftN
                else if (key.Length > 3 && key.StartsWith(NCXVariablen.BAR_BFT, StringComparison.OrdinalIgnoreCase))
                {
                    // The digit at index 3 of the key selects the support entry and the text from
                    // index 4 on is the parameter name: 'bft1offsetx' gives entry 1 and name
                    // 'offsetx'. Only one digit is read, so a two-digit index would shift into the
                    // name.
                    int index = (int)Char.GetNumericValue(key[3]);
                    string paramName =key.Remove(0,4); // "bft%d%s"; // "bft1offset0x" prefix!
                    // The bar supplies the support entry for that index, and setSupportValue
                    // writes the value into it.
                    CSupport support = bar.getSupportEntry(index);

                    // e.g. "bft1offsetx"
                    setSupportValue(value, paramName, support);                    
                }
                // colbox
                else if (key.Equals(NCXVariablen.BAR_COLBOX, StringComparison.OrdinalIgnoreCase))
                {                    
                    char[] seperators = new char[] {' '}; 
                    // Splits on single spaces. Only a value made of exactly four numbers adds a
                    // box: '0 0 100 50' adds one, while three numbers, or a doubled space that
                    // yields an empty item, add nothing.
                    items = value.Split( seperators );

                    if (items.Length == 4)
                        bar.addColBoxElem(Convert.ToDouble(items[0], provider),
                                          Convert.ToDouble(items[1], provider),
                                          Convert.ToDouble(items[2], provider),
                                          Convert.ToDouble(items[3], provider));
                }
                // maxDistMid
                else if (key.Equals(NCXVariablen.BAR_MAXDISTMID, StringComparison.OrdinalIgnoreCase))
                    bar.setMaxDistMid(Convert.ToDouble(value, provider));
                // maxDistEnd
                else if (key.Equals(NCXVariablen.BAR_MAXDISTEND, StringComparison.OrdinalIgnoreCase))
                    bar.setMaxDistEnd(Convert.ToDouble(value, provider));
                // userString
                else if (key.Equals(NCXVariablen.BAR_USERSTRING, StringComparison.OrdinalIgnoreCase))
                    bar.setUserString(value);
                // fileDB
                else if (key.Equals(NCXVariablen.BAR_FILEDB, StringComparison.OrdinalIgnoreCase))
                    bar.setFileDB(value);
            }// end for            
        }// end function

        /// <summary>
        /// Stores one support parameter chosen by name, compared case-insensitively. Numbers are
        /// converted with the fixed format and rounded to three decimals, the ident number is kept
        /// as text, and an unknown name changes nothing. The value arrives already normalised by
        /// parseBar.
        /// </summary>
        public void setSupportValue(string valueAsString, string paramName, CSupport support)
        {
            // PARAMETERS
            // bftNoffset0x
            if (paramName.Equals(NCXVariablen.BAR_BFT_OFFSETX,StringComparison.OrdinalIgnoreCase))
                support.setOffsetX(Math.Round(Convert.ToDouble(valueAsString, provider), 3));
            // bftNoffset0y
            else if (paramName.Equals(NCXVariablen.BAR_BFT_OFFSETY, StringComparison.OrdinalIgnoreCase))
                support.setOffsetY(Math.Round(Convert.ToDouble(valueAsString, provider), 3));
            // bftNoffset0z
            else if (paramName.Equals(NCXVariablen.BAR_BFT_OFFSETZ, StringComparison.OrdinalIgnoreCase))
                support.setOffsetZ(Math.Round(Convert.ToDouble(valueAsString, provider), 3));
            // bftNoffset0y2
            else if (paramName.Equals(NCXVariablen.BAR_BFT_OFFSETY2, StringComparison.OrdinalIgnoreCase))
                support.setOffsetY2(Math.Round(Convert.ToDouble(valueAsString, provider), 3));
            // bftNlengths
            else if (paramName.Equals(NCXVariablen.BAR_BFT_LENGTHS, StringComparison.OrdinalIgnoreCase))
                support.setLengthS(Math.Round(Convert.ToDouble(valueAsString, provider), 3));
            // bftNwidths
            else if (paramName.Equals(NCXVariablen.BAR_BFT_WIDTHS, StringComparison.OrdinalIgnoreCase))
                support.setWidthS(Math.Round(Convert.ToDouble(valueAsString, provider), 3));
            // bftNheights
            else if (paramName.Equals(NCXVariablen.BAR_BFT_HEIGHTS, StringComparison.OrdinalIgnoreCase))
                support.setHeightS(Math.Round(Convert.ToDouble(valueAsString, provider), 3));
            // bftNtransxs
            else if (paramName.Equals(NCXVariablen.BAR_BFT_TRANSXS, StringComparison.OrdinalIgnoreCase))
                support.setTransXS(Math.Round(Convert.ToDouble(valueAsString, provider), 3));
            // bftNtransys
            else if (paramName.Equals(NCXVariablen.BAR_BFT_TRANSYS, StringComparison.OrdinalIgnoreCase))
                support.setTransYS(Math.Round(Convert.ToDouble(valueAsString, provider), 3));
            // bftNtranszs
            else if (paramName.Equals(NCXVariablen.BAR_BFT_TRANSZS, StringComparison.OrdinalIgnoreCase))
                support.setTransZS(Math.Round(Convert.ToDouble(valueAsString, provider), 3));
            // bftNlengthm
            else if (paramName.Equals(NCXVariablen.BAR_BFT_LENGTHM, StringComparison.OrdinalIgnoreCase))
                support.setLengthM(Math.Round(Convert.ToDouble(valueAsString, provider), 3));
            // bftNwidthm
            else if (paramName.Equals(NCXVariablen.BAR_BFT_WIDTHM,StringComparison.OrdinalIgnoreCase))
                support.setWidthM(Math.Round(Convert.ToDouble(valueAsString, provider), 3));
            // bftNheightm
            else if (paramName.Equals(NCXVariablen.BAR_BFT_HEIGHTM, StringComparison.OrdinalIgnoreCase))
                support.setHeightM(Math.Round(Convert.ToDouble(valueAsString, provider), 3));
            // bftNtransxm
            else if (paramName.Equals(NCXVariablen.BAR_BFT_TRANSXM, StringComparison.OrdinalIgnoreCase))
                support.setTransXM(Math.Round(Convert.ToDouble(valueAsString, provider), 3));
            // bftNtransym
            else if (paramName.Equals(NCXVariablen.BAR_BFT_TRANSYM, StringComparison.OrdinalIgnoreCase))
                support.setTransYM(Math.Round(Convert.ToDouble(valueAsString, provider), 3));
            // bftNtranszm
            else if (paramName.Equals(NCXVariablen.BAR_BFT_TRANSZM, StringComparison.OrdinalIgnoreCase))
                support.setTransZM(Math.Round(Convert.ToDouble(valueAsString, provider), 3));
            // bftNidentNo
            else if (paramName.Equals(NCXVariablen.BAR_BFT_IDENTNO, StringComparison.OrdinalIgnoreCase))
                support.setIdentNo( valueAsString);
        }

        /// <summary>
        /// Adds a new Cut to the active bar, then fills it from the block. Keys are trimmed,
        /// lower-cased and compared with literal names rather than NCXVariablen constants. Values
        /// are only trimmed, so quotes stay on every text field except the description. Every key
        /// containing 'cutstart' goes to the same setCutStart call, whatever number follows it.
        /// </summary>
        public void parseCut(int start, int end, StringCollection coll)
        {
            Cut cut;
            string line;
            string parameter = null;
            string[] splitLine;
            cut = new Cut();

            // Attached before its fields are read; a bar block must precede this block.
            activeBar.addBarElem(cut);

            // CutList
            for (int i = start; i <= end; i++)
            {
                // The range starts at the header itself; ':cut' equals none of the names and
                // contains neither 'cuserparam' nor 'cutstart', so it passes through without
                // effect.
                line = coll[i];

                // Empty lines are skipped here, unlike in the other block parsers, where they
                // simply match no key.
                if (line.Length != 0)
                {
                    splitLine = line.Split(new char[] { '=' });

                    // accessor
                    line = splitLine[0].Trim().ToLower();

                    // Without '=', parameter keeps the previous line's value.
                    if (splitLine.Length > 1)
                        // pure value
                        parameter = splitLine[1].Trim();

                    // cLength
                    if (line.CompareTo("clength") == 0)
                        cut.setLength(Math.Round(Convert.ToDouble(parameter, provider), 3));
                    // cRotation
                    else if (line.CompareTo("crotation") == 0)
                        cut.setRotation(Convert.ToInt32(parameter));
                    // cAngleLH
                    else if (line.CompareTo("canglelh") == 0)
                        cut.setAngleLH(Math.Round(Convert.ToDouble(parameter, provider), 3));
                    // cAngleRH
                    else if (line.CompareTo("canglerh") == 0)
                        cut.setAngleRH(Math.Round(Convert.ToDouble(parameter, provider), 3));
                    // cAngleLV
                    else if (line.CompareTo("canglelv") == 0)
                        cut.setAngleLV(Math.Round(Convert.ToDouble(parameter, provider), 3));
                    // cAngleRV
                    else if (line.CompareTo("canglerv") == 0)
                        cut.setAngleRV(Math.Round(Convert.ToDouble(parameter, provider), 3));
                    // cSawRotation
                    else if (line.CompareTo("csawrotation") == 0)
                        cut.setSawRotation(Convert.ToInt32(parameter));
                    // cFindOrigin
                    else if (line.CompareTo("cfindorigin") == 0)
                    {
                        // 0 clears the flag and 1 sets it; any other integer leaves it as it was.
                        if (Convert.ToInt32(parameter) == 0)
                            cut.setFindOrigin(false);
                        else if (Convert.ToInt32(parameter) == 1)
                            cut.setFindOrigin(true);
                    }
                    // cUserParamN
                    else if (line.Contains("cuserparam")) // setUserParam
                    {
                        // Matched by substring. The index is the digit in the key's last
                        // character, so 'cuserparam3' gives 3 and 'cuserparam12' gives 2.
                        int digitN = (int)(Char.GetNumericValue(line[line.Length - 1]));
                        cut.setUserParam(Math.Round(Convert.ToDouble(parameter, provider), 3), digitN);
                    }
                    // ccolTemplate
                    else if (line.CompareTo("ccoltemplate") == 0)
                        cut.setColTemplate(Convert.ToInt32(parameter));
                    // cStation
                    else if (line.CompareTo("cstation") == 0)
                        cut.setStation(Convert.ToInt32(parameter));
                    // coffsetx
                    else if (line.CompareTo("coffsetx") == 0)
                        cut.setOffsetX(Math.Round(Convert.ToDouble(parameter, provider), 3));
                    // coffsety
                    else if (line.CompareTo("coffsety") == 0)
                        cut.setOffsetY(Math.Round(Convert.ToDouble(parameter, provider), 3));
                    // coffsetz
                    else if (line.CompareTo("coffsetz") == 0)
                        cut.setOffsetZ(Math.Round(Convert.ToDouble(parameter, provider), 3));
                    // cMeasurePos
                    else if (line.CompareTo("cmeasurepos") == 0)
                        cut.setMeasurePos(Convert.ToInt32(parameter));
                    // cCutStartN
                    else if (line.Contains("cutstart"))
                        cut.setCutStart(Math.Round(Convert.ToDouble(parameter, provider), 3));
                    // cPartNo
                    else if (line.CompareTo("cpartno") == 0)
                        cut.setPartNo(Convert.ToInt32(parameter));
                    // cCount
                    else if (line.CompareTo("ccount") == 0)
                        cut.setCount(Convert.ToInt32(parameter));
                    // cNo
                    else if (line.CompareTo("cno") == 0)
                        cut.setNo(Convert.ToInt32(parameter));
                    // cUserString0
                    else if (line.CompareTo("cuserstring0") == 0)
                        cut.setUserString(parameter);
                    // cComNo
                    else if (line.CompareTo("ccomno") == 0)
                        cut.setComNo(parameter);
                    // cDescription
                    else if (line.CompareTo("cdescription") == 0)
                        cut.setDescription(normalizeString(parameter));
                    // cTemplate
                    else if (line.CompareTo("ctemplate") == 0)
                        cut.setTemplate(parameter);
                    // cClocking
                    else if (line.CompareTo("cclocking") == 0)
                        cut.setClocking(Convert.ToInt32(parameter));
                    // cClockTool
                    else if (line.CompareTo("cclocktool") == 0)
                        cut.setClockTool(parameter);
                    // Gencuts
                    else if (line.CompareTo("cgencuts") == 0)
                    {
                        // Unlike the origin flag, any value other than 1 gives false here.
                        bool val = (Convert.ToInt32(parameter) == 1);
                        cut.setGenCuts(val);
                    }
                    // Gencextr
                    else if (line.CompareTo("cgenextr") == 0)
                        cut.setGenExtr(Math.Round(Convert.ToDouble(parameter, provider), 3));
                } // end if
            } // end for
        } // end function

        /// <summary>
        /// Trims, removes at most one leading and one trailing double quote, each checked on its
        /// own, and trims again: '  " abc " ' becomes 'abc' and '"abc' becomes 'abc'. Quotes inside
        /// the text stay, and a blank string comes back empty.
        /// </summary>
        public string normalizeString(string text)
        {
            string normalized = text.Trim();
            
            if (normalized.Length > 0)
            {
                char first = normalized[0];
                // The leading quote is removed before the last character is checked, so the
                // trailing test sees the shortened text.
                if (first.CompareTo('"') == 0)
                    normalized = normalized.Remove(0, 1);
                char last= normalized[normalized.Length - 1];

                if (last.CompareTo('"') == 0)
                    normalized = normalized.Remove(normalized.Length - 1, 1);

                // This second trim removes spaces that sat just inside the quotes.
                normalized = normalized.Trim();
            }
            
            return normalized;
        }        

        /// <summary>
        /// Same conversion and rounding as the inline decimal values: '2.34567' gives 2.346 under
        /// any current culture.
        /// </summary>
        public double valueAsDouble(string value)
        {
            return Math.Round(Convert.ToDouble(value, provider), 3);
        } 
    }
}
