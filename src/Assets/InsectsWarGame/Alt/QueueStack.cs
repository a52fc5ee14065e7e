/*
 * Keeps items in a fixed array that grows by one slot whenever Push runs past its end. Pop rotates
 * the array left, returning the front item and placing it at the back, so items cycle rather than
 * leave. PopAt repeats that rotation until it meets a given item. _count holds the capacity read
 * by Count, Last and Pop, while _index marks the next Push slot, and RandomQueue shuffles all
 * slots in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Assets.InsectsWarGame.Alt
{
    /// <summary>
    /// 队列栈 模拟C++/Java栈结构 只能通过Pop方法从最前端弹出 
    /// 使用方法使用泛型<T> 类似普通栈 内部实现是一个数组
    /// </summary>
    public class QueueStack<T>
    {
        /// <summary>
        /// Capacity, matched to the array length by the constructor, Clear and AddSpace; Pop and
        /// Last use it to find the last slot.
        /// </summary>
        private int _count;

        private int _index=0;

        private T[] _tArr;

        /// <summary>
        /// 队列栈的构造函数，需要给出栈的大小。
        /// </summary>
        /// <param name="count"></param>
        public QueueStack(int count)
        {
            this._count = count;
            _tArr = new T[count];
        }

        /// <summary>
        /// 属性队列栈的大小
        /// </summary>
        public int Count
        {
            get { return _count; }
            // Setting Count does not resize the array, and Last and Pop then use the new value as
            // the last index.
            set { _count = value; }
        }

        /// <summary>
        /// 属性Last指向存储数组的最后一名元素
        /// </summary>
        public T Last
        {
            get { return _tArr[_count - 1]; }
        }

        /// <summary>
        /// 属性TStack
        /// </summary>
        public T[] TStack
        {
            get { return _tArr; }
        }

        /// <summary>
        /// Clear方法
        /// </summary>
        public void Clear()
        {
            Array.Clear(_tArr,0,_tArr.Length);
            // After Clear the array is empty, so each following Push grows it by exactly one slot.
            _tArr = new T[0];
            this._index = 0;
            this._count = 0;
        }

        /// <summary>
        /// 弹出存储数组的0号元素 继续压缩 最后将弹出元素存储在最后一个位置
        /// </summary>
        /// <returns></returns>
        public T Pop()
        {
            T tValue=_tArr[0];
            // Example: [a, b, c] becomes [b, c, a] and a is returned; nothing is removed.
            for (int i = 0; i < _tArr.Length-1; i++)
            {
                _tArr[i] = _tArr[i + 1];
            }
            _tArr[_count-1] = tValue;
            return tValue;
        }

        /// <summary>
        /// 弹出目标对象
        /// </summary>
        /// <param name="targetObject">目标对象</param>
        /// <returns></returns>
        public T PopAt(T targetObject)
        {
            Boolean isFind = true;
            T tPop=default(T);
            // Pops until the target is met. For [a, b, c] and target b, the array goes to [b, c,
            // a], then [c, a, b], and b is returned. When no item matches, Length pops bring back
            // the original order and default(T) is returned.
            for (int i = 0; isFind && i < _tArr.Length; i++)
            {
                tPop = Pop();
                if (object.Equals(tPop, targetObject))
                {
                    isFind = false;
                }
            }
            return isFind ? default(T) : tPop;
        }

        /// <summary>
        /// Push（obj）推入栈
        /// </summary>
        /// <param name="obj"></param>
        public void Push(T obj)
        {
            if (_index >= _tArr.Length)
            {
                // With capacity 2 and two items, a third Push grows the capacity to 3 before
                // writing.
                AddSpace(1);
            }
            _tArr[_index] = obj;
            _index++;
        }

        /// <summary>
        /// 随机化列队
        /// </summary>
        public void RandomQueue()
        {
            if (_tArr != null)
            {
                //利用插入排序重持乱下一个队列。
                List<T> tList = new List<T>();

                Random tRandom = new Random((int)DateTime.Now.Ticks);

                for (int i = 0; i < _tArr.Length; i++)//插入顺序排序
                {
                    // Each item is inserted at a random position among those already placed, so
                    // the list ends the same length as the array and can be copied straight back.
                    tList.Insert(tRandom.Next(0, tList.Count + 1), _tArr[i]);
                }

                Array.Clear(_tArr, 0, _tArr.Length);
                for (int i = 0; i < tList.Count; i++)//赋值回列表
                {
                    _tArr[i] = tList[i];
                }
            }
        }

        /// <summary>
        /// 属性this[index]
        /// </summary>
        public T this[int index]
        {
            get { return _tArr[index]; }
            set { _tArr[index] = value; }
        }

        /// <summary>
        /// 扩容方法
        /// </summary>
        /// <param name="count">要扩容的量</param>
        private void AddSpace(int count)
        {
            _count = count + _count;
            T[] ttArr = new T[_count];
            Array.Copy(this._tArr, ttArr, this._tArr.Length);
            Array.Clear(this._tArr, 0, this._tArr.Length);
            this._tArr = new T[_count];
            Array.Copy(ttArr, this._tArr, ttArr.Length);
            Array.Clear(ttArr, 0, ttArr.Length);
            ttArr = null;
        }
    }
}
