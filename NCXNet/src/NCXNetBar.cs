/*
 * Holds one bar: scalar values behind get/set pairs, plus three collections that callers fill in
 * place through the getters or add methods. Supports sit in a SortedDictionary and are created on
 * demand by getSupportEntry, so they can be filled in any order yet still iterate by ascending
 * key. The getters hand out the live collections, not copies, so edits made through them change
 * the bar itself.
 */
using System.Collections.Generic;

namespace NCXNet
{
    class NCXNetBar
    {
        private string m_identNo;
        private string m_description;
        private string m_surface;
        private string m_color;
        private int m_count;
        private double m_length;
        private double m_width;
        private double m_height;
        private double m_maxDistMid;
        private double m_maxDistEnd;
        private string m_userString;
        private string m_fileDB;
        /// <summary>
        /// The dictionary is sorted by key, so calling getSupportEntry(3) and then
        /// getSupportEntry(1) still iterates as 1, 3.
        /// </summary>
        private SortedDictionary<int, CSupport> m_supports = new SortedDictionary<int, CSupport>();
        private List<double[]> m_colBoxes = new List<double[]>();
        private List<object> m_barElems = new List<object>();

        public string getIdentNo() { return m_identNo; }
        public void setIdentNo(string identNo) { m_identNo = identNo; }
        public string getDescription() { return m_description; }
        public void setDescription(string description) { m_description = description; }
        public string getSurface() { return m_surface; }
        public void setSurface(string surface) { m_surface = surface; }
        public string getColor() { return m_color; }
        public void setColor(string color) { m_color = color; }
        public int getCount() { return m_count; }
        public void setCount(int count) { m_count = count; }
        public double getLength() { return m_length; }
        public void setLength(double length) { m_length = length; }
        public double getWidth() { return m_width; }
        public void setWidth(double width) { m_width = width; }
        public double getHeight() { return m_height; }
        public void setHeight(double height) { m_height = height; }
        public double getMaxDistMid() { return m_maxDistMid; }
        public void setMaxDistMid(double maxDistMid) { m_maxDistMid = maxDistMid; }
        public double getMaxDistEnd() { return m_maxDistEnd; }
        public void setMaxDistEnd(double maxDistEnd) { m_maxDistEnd = maxDistEnd; }
        public string getUserString() { return m_userString; }
        public void setUserString(string userString) { m_userString = userString; }
        public string getFileDB() { return m_fileDB; }
        public void setFileDB(string fileDB) { m_fileDB = fileDB; }

        public SortedDictionary<int, CSupport> getSupports() { return m_supports; }

        public CSupport getSupportEntry(int n)
        {
            CSupport support;

            // Get-or-create: a missing key gets a new CSupport, stored before it is returned.
            // Later calls with that key give the same object, so its fields can be set through the
            // result.
            if (!m_supports.TryGetValue(n, out support))
            {
                support = new CSupport();
                m_supports.Add(n, support);
            }
            return support;
        }

        public List<double[]> getColBoxes() { return m_colBoxes; }
        /// <summary>
        /// Each call appends a new array { a, b, c, d } in argument order; equal entries are kept
        /// twice.
        /// </summary>
        public void addColBoxElem(double a, double b, double c, double d) { m_colBoxes.Add(new double[] { a, b, c, d }); }

        public List<object> getBarElems() { return m_barElems; }
        /// <summary>
        /// Elements are typed object, so the list may hold any mix of types and readers must check
        /// each one.
        /// </summary>
        public void addBarElem(object elem) { m_barElems.Add(elem); }
    }
}
