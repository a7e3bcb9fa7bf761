/*
 * Collects the MovementRoute components under this object once, in Init, precomputes each route's
 * segments, and hands the routes out by index.
 */
using UnityEngine;
using MeltaNix;

public class RouteManager2 : SingletonMono<RouteManager2>
{
    private MovementRoute[] routes;
    public MovementRoute GetRoute(int index)
    {
        // An index past the end falls back to the first route, so 5 with three routes returns
        // route 0.
        if (index >= routes.Length) index = 0;
        return routes[index];
    }

    public void Init()
    {
        routes = this.gameObject.GetComponentsInChildren< MovementRoute>();
        foreach (MovementRoute route in routes)
        {
            route.CalculateSegments();
        }
    }
}
