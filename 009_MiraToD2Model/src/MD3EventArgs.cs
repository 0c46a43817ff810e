/*
 * Event data that carries one value of type T, fixed at construction.
 */
using System;

namespace MiraTo.D2Model
{
    public class MD3EventArgs<T> : EventArgs
    {
        public MD3EventArgs( T data )
        {
            this.Data = data;
        }

        public T Data { get; }
    }
}
