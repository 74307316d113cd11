; Stand-in for noroko's hard AI (ai2)
