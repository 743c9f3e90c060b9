/*
 * List that raises myListChangedEvent with true and the item after Add, and with false and the
 * item after Remove; these methods hide rather than override, so calls made through a List<T>
 * reference raise nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
/// <summary>
/// 监听值的增减
/// </summary>
/// <typeparam name="T"></typeparam>
public class MyList<T> : List<T>
{
    //引入系统集合中的事件机制
    public UnityEvent<bool, T> myListChangedEvent = new UnityEvent<bool, T>();

    //重写添加、移除两个方法并触发事件
    public new void Add(T item)
    {
        base.Add(item);
        //参数为添加还是移除，添加或移除的值
        myListChangedEvent?.Invoke(true, item);
    }

    public new void Remove(T item)
    {
        // The event fires even when the item was not in the list.
        base.Remove(item);
        //参数为添加还是移除，添加或移除的值
        myListChangedEvent?.Invoke(false, item);
    }
}
