/*
 * Defines eight CWork subclasses that add no members of their own. Each constructor only calls
 * setWorkType with its own workType member; for example, new Tap() passes TAP. FREE_MILLING, the
 * ninth member, has no class here.
 */
namespace NCXNet
{
    class Drill : CWork
    {
        public Drill() { setWorkType(WorkType.workType.DRILL); }
    }

    class CirclePocket : CWork
    {
        public CirclePocket() { setWorkType(WorkType.workType.CIRCLE_POCKET); }
    }

    class Longhole : CWork
    {
        public Longhole() { setWorkType(WorkType.workType.LONGHOLE); }
    }

    class RectanglePocket : CWork
    {
        public RectanglePocket() { setWorkType(WorkType.workType.RECTANGLE_POCKET); }
    }

    class Line : CWork
    {
        public Line() { setWorkType(WorkType.workType.LINE); }
    }

    class Tap : CWork
    {
        public Tap() { setWorkType(WorkType.workType.TAP); }
    }

    class Sawcut : CWork
    {
        public Sawcut() { setWorkType(WorkType.workType.SAW_CUT); }
    }

    class Countersink : CWork
    {
        public Countersink() { setWorkType(WorkType.workType.COUNTER_SINK); }
    }
}
