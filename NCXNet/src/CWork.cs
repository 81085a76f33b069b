/*
 * Defines a two-coordinate point and the data of one work on a bar. CWork keeps its values behind
 * plain getters and setters. Its three points can only be replaced whole, because CPoint has no
 * setters. The parameter slots, the depth list and the user parameters are created with the object
 * and handed out as the same instances, so callers fill them in place. User parameters stay sorted
 * by their integer key.
 */
using System;
using System.Collections.Generic;

namespace NCXNet
{
    /// <summary>
    /// Immutable: both coordinates are fixed by the constructor.
    /// </summary>
    class CPoint
    {
        private double m_x;
        private double m_y;

        public CPoint(double x, double y) { m_x = x; m_y = y; }
        public double getX() { return m_x; }
        public double getY() { return m_y; }
    }

    /// <summary>
    /// A work on a bar. Its subclasses carry their own work type; a plain CWork has the type it
    /// is given, or none.
    /// </summary>
    class CWork
    {
        /// <summary>
        /// Held as the general Enum type, so a value of any enum fits; it stays null unless it is
        /// set.
        /// </summary>
        private Enum m_workType;
        /// <summary>
        /// The bar reference and the m_parent string below are separate fields, and setting one
        /// leaves the other as it was.
        /// </summary>
        private NCXNetBar m_parentBar;
        private string m_comment;
        private string m_parent;
        private int m_side;
        private int m_priority;
        /// <summary>
        /// Each point starts at (0, 0), so the point getters never return null.
        /// </summary>
        private CPoint m_point1 = new CPoint(0, 0);
        private CPoint m_point2 = new CPoint(0, 0);
        private CPoint m_pointM = new CPoint(0, 0);
        private int m_refPoint;
        private double m_height;
        private double m_depth;
        private double m_angle;
        /// <summary>
        /// Nine slots, all 0 at the start. There is no setter for the array, only the getter that
        /// returns it.
        /// </summary>
        private double[] m_arrParam = new double[9];
        private int m_millDir;
        private int m_millCorr;
        private double m_pAngleX;
        private double m_pAngleZ;
        private double m_pTransX;
        private double m_pTransY;
        private double m_pTransZ;
        private int m_dtSecIntr;
        private int m_dtSecExtr;
        private double m_dtStep;
        private List<DepthEntry> m_depthList = new List<DepthEntry>();
        private int m_contour;
        private int m_broach;
        private int m_rotation;
        private string m_toolID;
        private int m_drillCorr;
        private string m_machineCond;
        private int m_no;
        /// <summary>
        /// Keyed by parameter number; a SortedDictionary keeps the keys in ascending order.
        /// </summary>
        private SortedDictionary<int, double> m_userParams = new SortedDictionary<int, double>();
        private double m_toolLengthCorr;
        private double m_cLengthCorr;
        private double m_feedrate;
        private int m_cycle;

        public Enum getWorkType() { return m_workType; }
        public void setWorkType(Enum workType) { m_workType = workType; }
        public NCXNetBar getParentBar() { return m_parentBar; }
        public void setParentBar(NCXNetBar parentBar) { m_parentBar = parentBar; }
        public string getComment() { return m_comment; }
        public void setComment(string comment) { m_comment = comment; }
        public string getParent() { return m_parent; }
        public void setParent(string parent) { m_parent = parent; }
        public int getSide() { return m_side; }
        public void setSide(int side) { m_side = side; }
        public int getPriority() { return m_priority; }
        public void setPriority(int priority) { m_priority = priority; }

        public CPoint getPoint1() { return m_point1; }
        /// <summary>
        /// Replaces the point with a new object, so a CPoint fetched earlier keeps the old
        /// coordinates. setPoint2 and setPointM work the same way.
        /// </summary>
        public void setPoint1(double x, double y) { m_point1 = new CPoint(x, y); }
        public CPoint getPoint2() { return m_point2; }
        public void setPoint2(double x, double y) { m_point2 = new CPoint(x, y); }
        public CPoint getPointM() { return m_pointM; }
        public void setPointM(double x, double y) { m_pointM = new CPoint(x, y); }

        public int getRefPoint() { return m_refPoint; }
        public void setRefPoint(int refPoint) { m_refPoint = refPoint; }
        public double getHeight() { return m_height; }
        public void setHeight(double height) { m_height = height; }
        public double getDepth() { return m_depth; }
        public void setDepth(double depth) { m_depth = depth; }
        public double getAngle() { return m_angle; }
        public void setAngle(double angle) { m_angle = angle; }
        public int getMillDir() { return m_millDir; }
        public void setMillDir(int millDir) { m_millDir = millDir; }
        public int getMillCorr() { return m_millCorr; }
        public void setMillCorr(int millCorr) { m_millCorr = millCorr; }
        public double getPAngleX() { return m_pAngleX; }
        public void setPAngleX(double pAngleX) { m_pAngleX = pAngleX; }
        public double getPAngleZ() { return m_pAngleZ; }
        public void setPAngleZ(double pAngleZ) { m_pAngleZ = pAngleZ; }
        public double getPTransX() { return m_pTransX; }
        public void setPTransX(double pTransX) { m_pTransX = pTransX; }
        public double getPTransY() { return m_pTransY; }
        public void setPTransY(double pTransY) { m_pTransY = pTransY; }
        public double getPTransZ() { return m_pTransZ; }
        public void setPTransZ(double pTransZ) { m_pTransZ = pTransZ; }
        public int getDTSecIntr() { return m_dtSecIntr; }
        public void setDTSecIntr(int dtSecIntr) { m_dtSecIntr = dtSecIntr; }
        public int getDTSecExtr() { return m_dtSecExtr; }
        public void setDTSecExtr(int dtSecExtr) { m_dtSecExtr = dtSecExtr; }
        public double getDTStep() { return m_dtStep; }
        public void setDTStep(double dtStep) { m_dtStep = dtStep; }
        public int getContour() { return m_contour; }
        public void setContour(int contour) { m_contour = contour; }
        public int getBroach() { return m_broach; }
        public void setBroach(int broach) { m_broach = broach; }
        public int getRotation() { return m_rotation; }
        public void setRotation(int rotation) { m_rotation = rotation; }
        public string getToolID() { return m_toolID; }
        public void setToolID(string toolID) { m_toolID = toolID; }
        public int getDrillCorr() { return m_drillCorr; }
        public void setDrillCorr(int drillCorr) { m_drillCorr = drillCorr; }
        public string getMachineCond() { return m_machineCond; }
        public void setMachineCond(string machineCond) { m_machineCond = machineCond; }
        public int getNo() { return m_no; }
        public void setNo(int no) { m_no = no; }
        public double getToolLengthCorr() { return m_toolLengthCorr; }
        public void setToolLengthCorr(double toolLengthCorr) { m_toolLengthCorr = toolLengthCorr; }
        public double getCLengthCorr() { return m_cLengthCorr; }
        public void setCLengthCorr(double cLengthCorr) { m_cLengthCorr = cLengthCorr; }
        public double getFeedrate() { return m_feedrate; }
        public void setFeedrate(double feedrate) { m_feedrate = feedrate; }
        public int getCycle() { return m_cycle; }
        public void setCycle(int cycle) { m_cycle = cycle; }

        /// <summary>
        /// Slots for ww1..ww9, ww1 at index 0.
        /// </summary>
        public double[] getArrParam() { return m_arrParam; }
        /// <summary>
        /// Returns the list itself, so entries are added through this getter.
        /// </summary>
        public List<DepthEntry> getDepthList() { return m_depthList; }
        /// <summary>
        /// Returns the live dictionary, the same one that setUserParam writes to.
        /// </summary>
        public SortedDictionary<int, double> getUserParams() { return m_userParams; }
        /// <summary>
        /// Takes the value first and the key second: setUserParam(2.5, 3) stores 2.5 under key 3,
        /// and a later call with key 3 overwrites it.
        /// </summary>
        public void setUserParam(double value, int n) { m_userParams[n] = value; }
    }
}
