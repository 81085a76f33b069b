/*
 * Nests the workType enum: nine kinds, valued 0 to 8 as listed.
 */
namespace NCXNet
{
    class WorkType
    {
        public enum workType { CIRCLE_POCKET, DRILL, LONGHOLE, RECTANGLE_POCKET, TAP, COUNTER_SINK, SAW_CUT, LINE, FREE_MILLING }
    }
}
