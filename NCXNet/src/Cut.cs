/*
 * Holds one cut element of a bar: a length, angles, offsets, counters, several strings, two flags
 * and its own sorted user parameters, each field with a plain getter and setter. Cut does not
 * derive from CWork, so the example program lists it through its reflection helper rather than as
 * a work, its flags included. Numbers start at 0, flags at false and strings at null until set. No
 * setter checks or links values.
 */
using System.Collections.Generic;

namespace NCXNet
{
    class Cut
    {
        private double m_length;
        private int m_rotation;
        /// <summary>
        /// Four angles, each stored on its own, so setting one leaves the other three unchanged.
        /// </summary>
        private double m_angleLH;
        private double m_angleRH;
        private double m_angleLV;
        private double m_angleRV;
        private int m_sawRotation;
        /// <summary>
        /// m_findOrigin and m_genCuts are the only bool fields. Their getters also start with get,
        /// so the example program prints them along with the numbers and strings.
        /// </summary>
        private bool m_findOrigin;
        private int m_colTemplate;
        private int m_station;
        private double m_offsetX;
        private double m_offsetY;
        private double m_offsetZ;
        private int m_measurePos;
        private double m_cutStart;
        private int m_partNo;
        private int m_count;
        private int m_no;
        private string m_userString;
        private string m_comNo;
        private string m_description;
        private string m_template;
        private int m_clocking;
        private string m_clockTool;
        private bool m_genCuts;
        private double m_genExtr;
        /// <summary>
        /// Kept apart from any work's user parameters; it is created with the cut and keeps its
        /// keys in ascending order.
        /// </summary>
        private SortedDictionary<int, double> m_userParams = new SortedDictionary<int, double>();

        public double getLength() { return m_length; }
        public void setLength(double length) { m_length = length; }
        public int getRotation() { return m_rotation; }
        public void setRotation(int rotation) { m_rotation = rotation; }
        public double getAngleLH() { return m_angleLH; }
        public void setAngleLH(double angleLH) { m_angleLH = angleLH; }
        public double getAngleRH() { return m_angleRH; }
        public void setAngleRH(double angleRH) { m_angleRH = angleRH; }
        public double getAngleLV() { return m_angleLV; }
        public void setAngleLV(double angleLV) { m_angleLV = angleLV; }
        public double getAngleRV() { return m_angleRV; }
        public void setAngleRV(double angleRV) { m_angleRV = angleRV; }
        public int getSawRotation() { return m_sawRotation; }
        public void setSawRotation(int sawRotation) { m_sawRotation = sawRotation; }
        public bool getFindOrigin() { return m_findOrigin; }
        public void setFindOrigin(bool findOrigin) { m_findOrigin = findOrigin; }
        public int getColTemplate() { return m_colTemplate; }
        public void setColTemplate(int colTemplate) { m_colTemplate = colTemplate; }
        public int getStation() { return m_station; }
        public void setStation(int station) { m_station = station; }
        public double getOffsetX() { return m_offsetX; }
        public void setOffsetX(double offsetX) { m_offsetX = offsetX; }
        public double getOffsetY() { return m_offsetY; }
        public void setOffsetY(double offsetY) { m_offsetY = offsetY; }
        public double getOffsetZ() { return m_offsetZ; }
        public void setOffsetZ(double offsetZ) { m_offsetZ = offsetZ; }
        public int getMeasurePos() { return m_measurePos; }
        public void setMeasurePos(int measurePos) { m_measurePos = measurePos; }
        public double getCutStart() { return m_cutStart; }
        public void setCutStart(double cutStart) { m_cutStart = cutStart; }
        public int getPartNo() { return m_partNo; }
        public void setPartNo(int partNo) { m_partNo = partNo; }
        public int getCount() { return m_count; }
        public void setCount(int count) { m_count = count; }
        public int getNo() { return m_no; }
        public void setNo(int no) { m_no = no; }
        public string getUserString() { return m_userString; }
        public void setUserString(string userString) { m_userString = userString; }
        public string getComNo() { return m_comNo; }
        public void setComNo(string comNo) { m_comNo = comNo; }
        public string getDescription() { return m_description; }
        public void setDescription(string description) { m_description = description; }
        public string getTemplate() { return m_template; }
        public void setTemplate(string template) { m_template = template; }
        public int getClocking() { return m_clocking; }
        public void setClocking(int clocking) { m_clocking = clocking; }
        public string getClockTool() { return m_clockTool; }
        public void setClockTool(string clockTool) { m_clockTool = clockTool; }
        public bool getGenCuts() { return m_genCuts; }
        public void setGenCuts(bool genCuts) { m_genCuts = genCuts; }
        public double getGenExtr() { return m_genExtr; }
        public void setGenExtr(double genExtr) { m_genExtr = genExtr; }

        /// <summary>
        /// Returns the live dictionary, so entries made through it and through setUserParam end up
        /// in the same place.
        /// </summary>
        public SortedDictionary<int, double> getUserParams() { return m_userParams; }
        /// <summary>
        /// Same argument order as in CWork, value first and key second: setUserParam(0.5, 1) stores
        /// 0.5 under 1 and replaces any earlier value for 1.
        /// </summary>
        public void setUserParam(double value, int n) { m_userParams[n] = value; }
    }
}
