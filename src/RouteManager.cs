/*
 * Collects the MovementRoute components under this object when Init is called and precomputes
 * their segments; GetRoute returns null before Init.
 */
using UnityEngine;
using MeltaNix;

public class RouteManager : SingletonMono<RouteManager>
{
    private MovementRoute[] routes;

    public RouteManager()
    {
    }

    public MovementRoute GetRoute(int index)
    {
        if (routes == null)
        {
            return null;
        }

        // An index past the end falls back to route 0.
        if (index >= routes.Length)
        {
            index = 0;
        }

        return routes[index];

    }
    public void Init()
    {
        routes = this.gameObject.GetComponentsInChildren<MovementRoute>();
        foreach (MovementRoute route in routes)
        {
            route.CalculateSegments();
        }
    }
}
