/*
 * A model that predicts a value from both teams' picks and strategies, with two Fit overloads that
 * train from the two scores or from one weight.
 */
using System.Collections.Generic;

namespace Banpick
{
    internal interface IModel
    {
        float Predict(List<PickInfo> blue, List<PickInfo> red, Strategy blueStrategy, Strategy redStrategy);

        void Fit(List<PickInfo> blue, List<PickInfo> red, int blueScore, int redScore, Strategy blueStrategy,
            Strategy redStrategy);

        void Fit(List<PickInfo> blue, List<PickInfo> red, Strategy blueStrategy, Strategy redStrategy,
            float weight);
    }
}
