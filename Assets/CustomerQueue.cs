using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The day's line of customers at the shop counter. The queue itself is the game's customer list,
/// so it is saved with the game; the customer at the counter is always its head. Each time the head
/// changes, the next customer is brought to the counter, and the day ends once nobody is left.
/// </summary>
public class CustomerQueue : MonoBehaviour
{
    [SerializeField]
    private MainGameCanvas mainGameCanvas;

    private List<Customer> Customers { get { return GameManager.Instance.Game.Customers; } }

    /// <summary>
    /// The customer at the counter, or null when the queue is empty.
    /// </summary>
    public Customer FirstCustomer
    {
        get { return GameManager.Instance.Game.HasFirstCustomer ? Customers[0] : null; }
    }

    /// <summary>
    /// Called once the day's queue exists: after opening the shop, or with the queue of a loaded
    /// save.
    /// </summary>
    public void Initialize()
    {
        CallFirstCustomer();
    }

    /// <summary>
    /// The customer at the counter goes to the back of the line and keeps what they brought, so they
    /// come back later with the same item.
    /// </summary>
    public void LaterCustomer()
    {
        Customer customer = Customers[0];
        Customers.RemoveAt(0);
        Customers.Add(customer);

        CallFirstCustomer();
    }

    /// <summary>
    /// The customer at the counter leaves the shop for the day.
    /// </summary>
    public void DismissCustomer()
    {
        Customers.RemoveAt(0);

        CallFirstCustomer();
    }

    private void CallFirstCustomer()
    {
        if (GameManager.Instance.Game.HasCustomers)
        {
            mainGameCanvas.ReadyToTalk();
        }
        else
        {
            mainGameCanvas.ReadyToEndDay();
        }
    }
}
