using draveza.launcher.actions;
using draveza.launcher.parser;
using Microsoft.Extensions.Logging;
using System;
using System.IO;
using System.Text.Json;
using System.Threading.Tasks;

namespace draveza.launcher.ActionManagement
{
    /// <summary>
    /// Saves submitted reviews as JSON files in the configured review folder.
    /// </summary>
    public class ReviewManager : IReviewManager
    {
        // PRIVATE MEMBERS
        private readonly ILogger<ReviewManager> _logger;
        private readonly ITelemetryParser _telemetryConfigurationParser;

        // CTOR
        public ReviewManager(ILogger<ReviewManager> logger, ITelemetryParser telemetryConfigurationParser)
        {
            _logger = logger;
            _telemetryConfigurationParser = telemetryConfigurationParser;
        }

        // METHODS
        public Task<bool> CreateReview(ReviewData review)
        {
            // The work is synchronous; the Task only wraps the result. True when the review is
            // written or already exists, false on any exception.
            bool result = true;
            try
            {
                if (!Directory.Exists(_telemetryConfigurationParser.Configuration.Folder.Review.SavedReviewFolderPath))
                    Directory.CreateDirectory(_telemetryConfigurationParser.Configuration.Folder.Review.SavedReviewFolderPath);

                string reviewFilePath = Path.Combine(_telemetryConfigurationParser.Configuration.Folder.Review.SavedReviewFolderPath, review.ReviewFileName);

                // An existing review file is never overwritten; the duplicate is logged and still
                // counts as success.
                if (!File.Exists(reviewFilePath))
                {
                    _logger.LogInformation("Create the review : {ReviewFileName}", review.ReviewFileName);
                    File.WriteAllText(reviewFilePath, JsonSerializer.Serialize(review));
                }
                else
                {
                    _logger.LogCritical("The review file {ReviewFileName} already exists", review.ReviewFileName);
                }
            }
            catch(Exception e)
            {
                _logger.LogError(e, "Can't save the review in the reviews file");
                result = false;
            }

            return Task.FromResult(result);
        }
    }
}
