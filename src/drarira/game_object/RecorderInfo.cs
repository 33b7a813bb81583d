/*
 * Pools and runs Recorder nodes, each pairing a handler with its own info object. A node with an
 * empty list runs its handler directly. A node with children runs them one at a time in list
 * order, calling only the current child's handler each frame and moving on when that handler
 * returns false. loopCount sets how many passes run before action returns false, and a negative
 * value never ends. RecorderInfoManager preallocates nodes, hands them out from a stack and takes
 * back whole chains on dispose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using drarira.util;

namespace drarira.game_object
{
    public class RecorderInfo<Type> where Type : RecorderInfoSub, new()
    {
        public Recorder handler;
        public Type info;
        public List<RecorderInfo<Type>> list;
        public int indexSet;
        public int loopCount;
        public int nowLoopCount;
        public bool firstFlag;

        public RecorderInfo()
        {
            info = new Type();
            list = new List<RecorderInfo<Type>>();
        }

        public void init()
        {
            list.Clear();
            indexSet = 0;
            loopCount = 1;
            nowLoopCount = 0;
            info.init();
            firstFlag = true;
        }

        public bool action()
        {
            bool ret = true;
            if (list.Count != 0)
            {
                // Once the list has finished for good, indexSet stays at list.Count, so later
                // calls keep returning false through the index check.
                if ((loopCount != -1) && (loopCount >= 0) && (loopCount < nowLoopCount))
                {
                    ret = false;
                }
                if (ret)
                {
                    if (indexSet >= list.Count)
                    {
                        ret = false;
                    }

                    if (ret)
                    {
                        // Children are driven through their handlers, so a child's own list and
                        // loopCount are never consulted. firstFlag makes init run on a child's
                        // first call, and reset reinitializes it on later passes.
                        RecorderInfo<Type> c = list[indexSet];
                        if (c.firstFlag)
                        {
                            c.handler.init(c.info);
                            c.firstFlag = false;
                        }
                        if (!c.handler.action(c.info))
                        {
                            indexSet++;
                            if (indexSet < list.Count)
                            {
                                c = list[indexSet];
                                c.handler.reset(list[indexSet].info);
                                c.indexSet = 0;
                                c.nowLoopCount = 0;
                            }
                        }
                        ret = (indexSet < list.Count);
                        if (!ret)
                        {
                            ret = true;
                            nowLoopCount++;
                            // With loopCount 2, the first pass ends with nowLoopCount 1 and
                            // restarts at child 0; the second ends at 2 and returns false. With -1
                            // this test never holds.
                            if ((loopCount >= 0) && (loopCount <= nowLoopCount))
                            {
                                ret = false;
                            }
                            if (ret)
                            {
                                indexSet = 0;
                                if (indexSet < list.Count)
                                {
                                    c = list[indexSet];
                                    c.handler.reset(list[indexSet].info);
                                    c.indexSet = 0;
                                    c.nowLoopCount = 0;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                if (firstFlag)
                {
                    handler.init(info);
                    firstFlag = false;
                }
                if ((loopCount != -1) && (loopCount >= 0) && (loopCount < nowLoopCount))
                {
                    ret = false;
                }
                else
                {
                    ret = handler.action(info);
                    if (!ret)
                    {
                        ret = true;
                        nowLoopCount++;
                        // The same loop rule applies without children: the handler is reset and
                        // rerun until nowLoopCount reaches loopCount.
                        if ((loopCount >= 0) && (loopCount <= nowLoopCount))
                        {
                            ret = false;
                        }
                        else
                        {
                            handler.reset(info);
                        }
                    }
                }
            }
            return ret;
        }

        public void add(RecorderInfo<Type> i)
        {
            list.Add(i);
            // The child is reset at once, so its handler state is ready before the parent first
            // reaches it.
            i.handler.reset(i.info);
        }

        public void setLoop(int loopCount)
        {
            this.loopCount = loopCount;
        }

        public int getLoop()
        {
            return loopCount;
        }
    }

    public class RecorderInfoManager<Type> where Type : RecorderInfoSub, new()
    {
        private Stack<RecorderInfo<Type>> cache = new Stack<RecorderInfo<Type>>();
        private List<RecorderInfo<Type>> instanceList = new List<RecorderInfo<Type>>();

        public RecorderInfoManager(int size)
        {
            for (int c = 0; c < size; c++)
            {
                RecorderInfo<Type> a = new RecorderInfo<Type>();
                a.init();
                cache.Push(a);
                instanceList.Add(a);
            }
        }

        /// <summary>
        /// Popped nodes were already init'd when pooled. Only the handler is set here, so the
        /// caller fills in the info and loop settings.
        /// </summary>
        public RecorderInfo<Type> create(Recorder handler)
        {
            RecorderInfo<Type> ret;
            if (cache.Count != 0)
            {
                ret = cache.Pop();
            }
            else
            {
                // An empty cache grows the pool by one node, which is tracked in instanceList so
                // disposeAll can reclaim it.
                Console.WriteLine("WARNING Recorder!! : [" + instanceList.Count + "]");
                ret = new RecorderInfo<Type>();
                ret.init();
                instanceList.Add(ret);
            }
            ret.handler = handler;
            return ret;
        }

        public void dispose(RecorderInfo<Type> info)
        {
            if (info != null)
            {
                // Children are disposed first, recursively. Then this node's handler cleanup runs
                // before init clears its list and returns it to the cache.
                foreach (RecorderInfo<Type> c in info.list)
                {
                    dispose(c);
                }

                if (info.handler != null)
                {
                    info.handler.dispose(info.info);
                }
                info.init();
                cache.Push(info);
            }
        }

        public void disposeAll()
        {
            // Rebuilds the cache from every node ever created, including ones still held by
            // callers, so existing references must be dropped after this call.
            cache.Clear();
            foreach (RecorderInfo<Type> c in instanceList)
            {
                c.init();
                cache.Push(c);
            }
        }
    }
}
