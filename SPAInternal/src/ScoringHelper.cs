/*
 * Maps a criterion's score to a traffic-light color for display. GetScoreColor first picks the
 * number to grade through GetScoringValue and returns gray when prerequisites are unmet. It then
 * applies one of three schemes: ideal value with tolerance bands, boolean, or threshold grading
 * where lower or higher is better. A criterion that uses two colors then folds yellow into green
 * or red.
 */
using System;
using SPACommon;
using SPACommon.Objects;
using System.Drawing;

namespace SPAInternal
{
    public class ScoringHelper
    {
        /// <summary>
        /// Default action is Red
        /// </summary>
        /// <param name="crit"></param>
        /// <param name="score"></param>
        /// <returns></returns>
        public static System.Drawing.Color GetScoreColor(Criteria crit, Score score)
        {
            Color color = Color.Green;
            // determine type of value that will be used for scoring
            double scoreValue = GetScoringValue(crit, score);

            // see if the score has the prerequisites
            if (!score.PrerequisitesSatisfied)
            {
                return Color.Gray;
            }

            //check if range grading is being used
            if (crit.Grading == GradingType.Ideal)
            {
                color = Color.Red;

                double leftAVG = crit.LeftValue;
                double middle = crit.MiddleValue;
                double end = crit.EndValue;

                // For ideal grading, LeftValue is the target, MiddleValue the green tolerance and
                // EndValue the extra yellow margin. For example, left 10, middle 2 and end 3 give
                // green for 8 to 12, yellow for 5 to 8 and 12 to 15, and red otherwise.
                double yellowLowRange = (leftAVG - middle);
                double yellowHighRange = (leftAVG + middle);
                double redLowRange = (yellowLowRange - end);
                double redHighRange = (yellowHighRange + end);

                if (scoreValue >= yellowLowRange && scoreValue <= yellowHighRange)
                {
                    color = Color.Green;
                }
                else if (scoreValue > yellowHighRange && scoreValue <= redHighRange)
                {
                    color = Color.Yellow;
                }
                else if (scoreValue < yellowLowRange && scoreValue >= redLowRange)
                {
                    color = Color.Yellow;
                }
            }
            else if (crit.Grading == GradingType.BooleanGrade)
            {
                // Any nonzero value fails a boolean criterion.
                if (scoreValue != 0)
                {
                    color = Color.Red;
                }
                else
                {
                    color = Color.Green;
                }
            }
            else
            {
                // green and yellow checks
                if (scoreValue <= crit.LeftValue)
                {
                    color = crit.Grading == GradingType.LowerIsBetter ?
                        Color.Green : Color.Red;
                }
                else if (scoreValue < crit.MiddleValue)
                {
                    color = Color.Yellow;
                }
                else
                {
                    color = crit.Grading == GradingType.LowerIsBetter ?
                        Color.Red : Color.Green;
                }
            }

            // With only two colors, yellow becomes green for LowerIsBetter and red for every other
            // grading, Ideal included.
            if (crit.ScoreColorCount == 2 && color == Color.Yellow)
            {
                color = crit.Grading == GradingType.LowerIsBetter ?
                    Color.Green : Color.Red;
            }

            return color;
        }

        public static double GetScoringValue(Criteria crit, Score score)
        {
            double val = 0;
            // determine type of value that will be used for scoring
            switch (crit.ScoreType)
            {
                case ScoreType.TaskCount:
                    val = score.Matched;
                    break;
                case ScoreType.RawValue:
                    val = score.Raw;
                    break;
                // Unrecognized score types fall through to the percentage.
                default:
                case ScoreType.Percentage:
                    val = score.Percent;
                    break;
            }
            return val;
        }
    }
}
