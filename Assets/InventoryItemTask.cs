/*
 * A Unity-serializable task record linking an inventory item id to an employee id (null for pawn
 * tasks), a task type, a remaining life and a cost. Life starts at the value given to the
 * constructor, such as 7 for a one-week pawn, and ConsumeLife lowers it by one per call. The task
 * counts as completed once life is zero or below.
 */
using System;
using UnityEngine;

[Serializable]
public class InventoryItemTask {
    [SerializeField] private string inventoryItemId;
    [SerializeField] private string employeeId;
    [SerializeField] private InventoryItemTaskType type;
    [SerializeField] private int life;
    [SerializeField] private long cost;

    public InventoryItemTask(string inventoryItemId, string employeeId, InventoryItemTaskType type, int life, long cost)
    {
        this.inventoryItemId = inventoryItemId;
        this.employeeId = employeeId;
        this.type = type;
        this.life = life;
        this.cost = cost;
    }

    public string InventoryItemId
    {
        get
        {
            return inventoryItemId;
        }
    }

    public string EmployeeId
    {
        get
        {
            return employeeId;
        }
    }

    public int Life
    {
        get
        {
            return life;
        }
    }

    public bool Completed
    {
        get
        {
            // Life can go below zero if consumed past completion, and the task still counts as
            // completed.
            return life <= 0;
        }
    }

    public long Cost
    {
        get
        {
            return cost;
        }
    }

    public InventoryItemTaskType Type
    {
        get
        {
            return type;
        }
    }

    public void ConsumeLife()
    {
        // There is no floor, so every call lowers life by one.
        life--;
    }

    public override string ToString()
    {
        return string.Format("[ItemTask: InventoryItemId={0}, EmployeeId={1}, Type={2}, Life={3}, Cost={4}", inventoryItemId, employeeId, type.ToString(), life, cost);
    }
}
